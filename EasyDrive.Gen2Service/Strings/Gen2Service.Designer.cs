namespace EasyDrive.Gen2Service.Strings {

    public partial class Gen2Service {
		public static System.Collections.Generic.IReadOnlyDictionary<Language, System.Windows.ResourceDictionary> StringDictionaryFor {
			get {
				var resources = new System.Collections.Generic.Dictionary<Language, System.Windows.ResourceDictionary>();
				resources [Language.English] = StringDictionary;
				resources [Language.chinese] = StringDictionaryFor_chinese;
				return resources;
			}
		}
    }
}
