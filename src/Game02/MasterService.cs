namespace Game02
{
    /// <summary>
    /// The service the bank runs under. As a sub-service (isSubService) the bank is served on
    /// the master's serviceType + 2 and fakes its lobby login/logout replies; otherwise it talks
    /// to the lobby service itself, which is how the lobby opens it.
    /// </summary>
    public class MasterService
    {
        public bool isSubService;
        public int serviceType;
    }
}
