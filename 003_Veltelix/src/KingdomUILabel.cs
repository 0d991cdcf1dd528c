/*
 * Shows one kingdom's label on the kingdoms map. Init fills the id, name, king (with alliance tag)
 * and population from a KingdomData, picks the own-or-enemy background, sets the panel depth and
 * sets the elder teleport icon's alpha. UpdatePosition moves the label to a screen point. The
 * extra-info part either fades through the tween or snaps at once, and addInfoVisible holds the
 * last state asked for so repeated requests don't replay the fade.
 */
using UnityEngine;
using System.Collections.Generic;

public class KingdomUILabel : MonoBehaviour
{
    public enum ElderTeleportStateType
    {
        Self = 0,
        Avaliable,
        NotAvaliable,
    }

    /// <summary>
    /// Shared by every label and looked up on the first UpdatePosition call from the first entry of
    /// UICamera.list, so that list must not be empty by then.
    /// </summary>
    private static Camera _camera;

    /// <summary>
    /// Taken in Awake from this GameObject; Init writes its depth, so a UIPanel must sit on the
    /// same object.
    /// </summary>
    private UIPanel _panel;

    public GameObject MyKingdomBack;
    public GameObject EnemyKingdomBack;
    public UILabel KingdomId;
    public UILabel KingdomName;
    public UILabel KingName;
    public UILabel KingdomPopulation;

    public UIWidget TweenTarget;
    public UITweener Tween;

    public Data.KingdomData Data;

    public UIWidget TeleportState;

    private void Awake()
    {
        _panel = GetComponent<UIPanel>();
    }

    /// <summary>
    /// Last state requested through either visibility method, reset to false by Deinit;
    /// SetAdditionalInfoVisible compares against it so the tween plays only on a real change.
    /// </summary>
    protected bool addInfoVisible
    {
        get;
        private set;
    } 

    public virtual void Init(Data.KingdomData data)
    {
        // Without a running game and user nothing is set, and Data keeps its previous value.
        if (CoreBase.Game == null || CoreBase.Game.User == null)
        {
            return;
        }

        Data = data;

        var isMy = DataHelper.KingdomsKingdomId == data.KingdomId;
        this.SetKingdomType(isMy);

		if (KingdomId != null)
        {
            KingdomId.text = data.KingdomId.ToString();
        }

        if (KingdomName != null)
        {
            KingdomName.text = data.Name;
        }

        if (KingName != null)
        {
            var king = data.King;
            // A missing king, or one whose Id is below 1, counts as an unowned kingdom.
            if (king == null || king.Id < 1)
            {
                SetEmptyOwner();
            }
            else
            {
                var ally = king.Alliance;
                SetOwnerName(ally, king);
            }
        }

        // Larger ids get larger depth, shifted down by the number of known kingdoms: with 50
        // kingdoms, id 12 gives -38 and id 40 gives -10.
        _panel.depth = data.KingdomId - CoreBase.Game.KingdomManager.KingdomsById.Count;

        if (KingdomPopulation != null)
        {
            SetPopulation(data);
        }

        SetElderTeleport();
    }

    public virtual void Deinit()
    {
        addInfoVisible = false;
    }

    public void UpdatePosition(Vector3 screenPosition)
    {
        if (!_camera)
        {
            _camera = UICamera.list[0].GetComponent<Camera>();
        }

        // The screen point goes through the UI camera into world space, then into
        // LocationUIController.Panel's local space; z is zeroed to keep the label in the panel
        // plane.
        var position = LocationUIController.Panel.worldToLocal.MultiplyPoint3x4(_camera.ScreenToWorldPoint(screenPosition));
        position.z = 0;
        // A squared distance under 0.25 means a move shorter than 0.5 local units, which leaves
        // the label where it is.
        if ((position - transform.localPosition).sqrMagnitude < 0.25f)
        {
            return;
        }

        transform.localPosition = position;
    }

    protected virtual void OnDisable()
    {
        if (Tween != null && Tween.enabled)
        {
            Tween.enabled = false;
        }
    }

    /// <summary>
    /// Stops a running tween first so it can't overwrite the alpha that is set directly here.
    /// </summary>
    public virtual void SetAdditionalInfoVisibleForce(bool visible)
    {
        if (Tween != null && Tween.enabled)
        {
            Tween.enabled = false;
        }

        if (TweenTarget != null)
        {
            TweenTarget.alpha = visible ? 1 : 0;
        }

        addInfoVisible = visible;
    }

    public virtual void SetAdditionalInfoVisible(bool visible)
    {
        // Plays forward to show and backward to hide.
        if (Tween != null && addInfoVisible != visible)
        {
            Tween.Play(visible);
        }

        addInfoVisible = visible;
    }

    public void SetAsMy()
    {
        this.SetKingdomType(true);
    }

    public void SetAsEnemy()
    {
        this.SetKingdomType(false);
    }

    /// <summary>
    /// Each object is switched only when its state differs, leaving MyKingdomBack active when isMy
    /// and EnemyKingdomBack active otherwise.
    /// </summary>
    public virtual void SetKingdomType(bool isMy)
    {
        if (this.MyKingdomBack != null && this.MyKingdomBack.activeSelf != isMy)
        {
            this.MyKingdomBack.SetActive(isMy);
        }

        if (this.EnemyKingdomBack != null && this.EnemyKingdomBack.activeSelf == isMy)
        {
            this.EnemyKingdomBack.SetActive(!isMy);
        }
    }

    public virtual void SetElderTeleport()
    {
        if (!TeleportState)
        {
            return;
        }
        TeleportState.alpha = GetTeleportIconAlpha();
    }

    /// <summary>
    /// Needs Data from Init. Cases in order: the user's base kingdom gives 0; a castle below level
    /// 6 gives 1 only if an ElderTeleportItem is held; a remaining teleport wait gives 0;
    /// LocationsCount at or above the MaximumNumberofJarlsInKingdom constant gives 0.4 (limit 1000,
    /// count 1000 dims it); otherwise 1.
    /// </summary>
    protected float GetTeleportIconAlpha()
    {
        if (Data.KingdomId == CoreBase.Game.User.GetBaseKingdomId())
        {
            return 0;
        }

        if (CoreBase.Game.User.CurrentCity.Castle.Level < 6)
        {
            return DataHelper.GetUserItemCount(Braredex.Vikings.Server.API.Dictionary.ItemType.ElderTeleportItem) > 0 ? 1 : 0;
        }
        if (DataHelper.GetKingdomRemainingSecondsToElderTeleport(Data) > 0)
        {
            return 0;
        }
        if (Data.LocationsCount >= CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.MaximumNumberofJarlsInKingdom))
        {
            return 0.4f;
        }

        return 1;
    }


    protected virtual void SetOwnerName(Data.AllianceData ally, Data.UserData king)
    {
        // An alliance with Id of at least 1 adds its tag in brackets before the king's name.
        KingName.text = ally == null || ally.Id < 1 ? king.Name : "[" + ally.Tag + "] " + king.Name;
    }

    protected virtual void SetEmptyOwner()
    {
        KingName.text = Language.Common.Noo;
    }

    protected virtual void SetPopulation(Data.KingdomData data)
    {
        KingdomPopulation.text = string.Format(Language.Kingdom_Dialog.Jarls, Helper.FormatNumberWithSeparator(data.LocationsCount));
    }
}
