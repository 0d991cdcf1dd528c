/// <summary>
/// Сообщение с кнопкой для вывода сообщения, где есть рецепт
/// </summary>
public class NoStonesWarningWithButton : NoStonesWarning
{
    /// <summary>
    /// Uses its own prefab, which contains the button.
    /// </summary>
    public NoStonesWarningWithButton(IStoneTextProvider provider)
        : base(provider, "BuildingsPanel/StoneShop/NoStonesWarningWithButton")
    {
    }

    /// <summary>
    /// Обработчик клика на НУБской "здравии жлания" кнопке
    /// </summary>
    public void HowFindClick()
    {
        PanelData data = new PanelData();

        data.Set("info", _provider.GetHowFindInfo());
        // The dialog receives its content under the "info" key from the provider, so gems, runes
        // and fragments each show their own ways to obtain it.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ItemProblemInfoDialog>(), data, -1f);
    }
}
