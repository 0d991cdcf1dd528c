/*
 * Shows the result of a city shield scan. It reads the shield start and estimated end times from
 * the report mail and converts them to local time. The titles and note are chosen by whether the
 * scanned location is a resource location or a city. A time that is missing or cannot be parsed is
 * replaced by a localized "could not find out" message.
 */
using System;
using Data;
using EZData;
using MailPanel = MailPanelBase;

public class ReportCityShieldScanBlock : DynamicControl
{
    /// <summary>
    /// The parameterless constructor uses the default prefab name. The other constructor lets a
    /// different prefab be used.
    /// </summary>
    public ReportCityShieldScanBlock() : this("ReportCityShieldScanBlock") { }
    
    private readonly Property<string> _privateShieldStartTitleProperty = new Property<string>();

    
    private readonly Property<string> _privateShieldStartTimeProperty = new Property<string>();

    
    private readonly Property<string> _privateShieldEstimatedTitleProperty = new Property<string>();

    
    private readonly Property<string> _privateShieldEstimatedTimeProperty = new Property<string>();

    
    private readonly Property<string> _privateNoteProperty = new Property<string>();

    public ReportCityShieldScanBlock(string prefabPath) : base(prefabPath)
    {
    }
    
    public Property<string> ShieldStartTitleProperty
    {
        get
        {
            return _privateShieldStartTitleProperty;
        }
    }

    public string ShieldStartTitle
    {
        get
        {
            return ShieldStartTitleProperty.GetValue();
        }
        set
        {
            ShieldStartTitleProperty.SetValue(value);
        }
    }

    public Property<string> ShieldStartTimeProperty
    {
        get
        {
            return _privateShieldStartTimeProperty;
        }
    }

    public string ShieldStartTime
    {
        get
        {
            return ShieldStartTimeProperty.GetValue();
        }
        set
        {
            ShieldStartTimeProperty.SetValue(value);
        }
    }

    public Property<string> ShieldEstimatedTitleProperty
    {
        get
        {
            return _privateShieldEstimatedTitleProperty;
        }
    }

    public string ShieldEstimatedTitle
    {
        get
        {
            return ShieldEstimatedTitleProperty.GetValue();
        }
        set
        {
            ShieldEstimatedTitleProperty.SetValue(value);
        }
    }

    public Property<string> ShieldEstimatedTimeProperty
    {
        get
        {
            return _privateShieldEstimatedTimeProperty;
        }
    }

    public string ShieldEstimatedTime
    {
        get
        {
            return ShieldEstimatedTimeProperty.GetValue();
        }
        set
        {
            ShieldEstimatedTimeProperty.SetValue(value);
        }
    }
    
    public Property<string> NoteProperty
    {
        get
        {
            return _privateNoteProperty;
        }
    }

    public string Note
    {
        get
        {
            return NoteProperty.GetValue();
        }
        set
        {
            NoteProperty.SetValue(value);
        }
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        // The bound data must hold a ReportMailData under the key "mail".
        var mail = Data.Get<ReportMailData>("mail");

        var cityShield = mail.CityShield;

        ShieldStartTime = ConvertToLocalTime(cityShield.StartTime);
        ShieldEstimatedTime = ConvertToLocalTime(cityShield.EstimatedTime);

        // Resource locations get the guard texts. Every other location type gets the peace treaty
        // texts.
        if (cityShield.User.Location.Type.IsResourceLocation())
        {
            ShieldStartTitle = Language.ScannerSchild.GuardBeganProtectPossessions;
            ShieldEstimatedTitle = Language.ScannerSchild.GuardianWillCeaseProtectingPossessions;

            Note = Language.ScannerSchild.SuccessfulBriberyOfGuardDownloadsMovage_Text;
        }
        else
        {
            ShieldStartTitle = Language.ScannerSchild.SuccessfulBriberyOfGuard_TimePeaceTreatyStart;
            ShieldEstimatedTitle = Language.ScannerSchild.SuccessFulBriberyOfGuard_TimePeaceTreatyWillEnd;

            Note = Language.ScannerSchild.SuccessfulBriberyOfGuard_Text;
        }
    }

    private string ConvertToLocalTime(string dateTime)
    {
        DateTime result;

        // An empty or unparsable string gives the fallback message. A parsed value is converted
        // with ToLocalTime, which treats a value with unspecified kind as UTC. It is then written
        // as hours:minutes followed by day/month/year.
        return !string.IsNullOrEmpty(dateTime) && DateTime.TryParse(dateTime, out result)
                   ? string.Format("{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yyyy}", result.ToLocalTime())
                   : Language.ScannerSchild.UnfortunatelyGuardWasntAbleFindThatOut;
    }
}
