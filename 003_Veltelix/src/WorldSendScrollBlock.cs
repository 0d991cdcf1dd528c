using UnityEngine;

/// <summary>
/// Userinterface für die Spalte der Einheiten auf der rechten Bildschirmseite
/// </summary>
public class WorldSendScrollBlock : DynamicControl
{
  /// <summary>
  /// Only the height is used; the width stays 0, which leaves the width to the parent layout.
  /// </summary>
  private readonly Point _preferableSize;

  /// <summary>
  /// Konstruktor
  /// </summary>
  /// <param name="height">Höhe des Scrollers der angezeigt wird</param>
	/// <param name="prefab">Pfad des Prefabs</param>
  public WorldSendScrollBlock(int height, string prefab = "World/UnitsBlock")
    : base(prefab)
  {
    _preferableSize = new Point(0, height);
  }

  /// <summary>
  /// Die bevorzugte Größe für die Scrollleiste
  /// </summary>
  public override Point PreferableSize
  {
    get { return _preferableSize; }
  }

  /// <summary>
  /// Höhe der UI-Elemente
  /// </summary>
  public int Height
  {
    get { return _preferableSize.Y; }
    // This only compiles if Point is a class, because a struct returned from a readonly field
    // cannot have its member assigned.
    set { _preferableSize.Y = value; }
  }

  /// <summary>
  /// Ein Scroller der zum runterrollen des Scrollers verwendet wird
  /// </summary>
  public Scroll Scroll { get; private set; }

  /// <summary>
  /// Prefab-Datei für die Einheiten-Liste wird eingelesen
  /// </summary>
  protected override void CreateControls()
  {
    base.CreateControls();

    // Hier wird der Scroller als untergeordnetes Element hinzugefügt
    AddChild(Scroll = new Scroll(), -1);
  }
}
