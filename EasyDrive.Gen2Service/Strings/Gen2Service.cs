namespace EasyDrive.Gen2Service.Strings
{
    public partial class Gen2Service
    {
        /// <summary>
        /// Created once per process and shared by every user of this class.
        /// </summary>
        public static System.Windows.ResourceDictionary StringDictionary { get; } = new System.Windows.ResourceDictionary();

        public static System.Windows.ResourceDictionary StringDictionaryFor_chinese { get; } = new System.Windows.ResourceDictionary();
    }
}
