public partial class CoreBase
{
	partial void InitLanguage()
	{
		// The panels read their texts as soon as they are built.
		LanguageInitializer.Init();
	}
}
