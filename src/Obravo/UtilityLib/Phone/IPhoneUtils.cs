namespace Obravo.UtilityLib.Phone
{
    /// <summary>The device ids PhoneUtils reads from its platform backend.</summary>
    public interface IPhoneUtils
    {
        string GetUniqueId();
        string GetIMEI();
        string GetSerialNumber();
    }
}
