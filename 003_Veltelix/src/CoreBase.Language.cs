public partial class CoreBase
{
	partial void InitLanguage()
	{
		// The panels read their texts as soon as they are built; the pool fills its controls once
		// the texts are loaded.
		PoolManager.Create();
		LanguageInitializer.Init();
	}
}
