namespace Utility
{
    /// <summary>Ids of the system messages the photo upload shows (RentetiaUtility.GetSystemMsg).</summary>
    public static class SystemMessageDefine
    {
        public const int S12054 = 12054;
        public const int S12236 = 12236;
        public const int S21204 = 21204;
        public const int S21205 = 21205;
        public const int S21206 = 21206;
        public const int S21207 = 21207;
        public const int S21208 = 21208;
        public const int S21209 = 21209;
        public const int S21210 = 21210;
        public const int S21211 = 21211;
        public const int S21244 = 21244;
        public const int S21245 = 21245;
    }
}
