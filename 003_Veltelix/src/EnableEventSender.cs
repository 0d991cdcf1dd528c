using UnityEngine;

/// <summary>
/// Tells when its object is enabled or disabled (a layout relays out its children then). IsEnabled
/// is already the new state while the events run.
/// </summary>
public class EnableEventSender : MonoBehaviour
{
    public event EmptyHandler OnEnabled;
    public event EmptyHandler OnDisabled;

    public bool IsEnabled { get; private set; }

    private void OnEnable()
    {
        IsEnabled = true;
        if (OnEnabled != null)
        {
            OnEnabled();
        }
    }

    private void OnDisable()
    {
        IsEnabled = false;
        if (OnDisabled != null)
        {
            OnDisabled();
        }
    }
}
