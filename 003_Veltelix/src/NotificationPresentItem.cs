/*
 * A present slot whose label shows the formatted award value given to it.
 */
using UnityEngine;

public class NotificationPresentItem : MonoBehaviour
{
    public UILabel ValueLabel;

    public void SetValue(string value)
    {
        ValueLabel.text = value;
    }
}
