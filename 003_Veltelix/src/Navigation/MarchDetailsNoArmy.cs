namespace Navigation
{
    /// <summary>
    /// Контол представления
    /// сообщения об отсутствии армии
    /// </summary>
    public class MarchDetailsNoArmy : DynamicControl
    {
        /// <summary>
        /// Заголовок
        /// </summary>
        private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

        /// <summary>
        /// Конструктор
        /// </summary>
        public MarchDetailsNoArmy(bool showGoToBuilding)
            : base("BuildingsPanel/CommandCenter/MarchDetail/NoArmy")
        {
            // Flexible width lets the caption stretch to the row width instead of a fixed size.
            IsFlexibleWidth = true;
        }
        
        /// <summary>
        /// Заголовок
        /// </summary>
        public EZData.Property<string> CaptionProperty {
            get { return _privateCaptionProperty; }
        }

        /// <summary>
        /// Заголовок
        /// </summary>
        public string Caption
        {
            // Caption is not set in the constructor, so it stays empty until assigned; the
            // showGoToBuilding argument is never read.
            get { return CaptionProperty.GetValue(); }
            set { CaptionProperty.SetValue(value); }
        }
    }
}
