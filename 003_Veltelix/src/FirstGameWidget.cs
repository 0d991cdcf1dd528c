/*
 * Slides a content object between a hidden and a shown local position, and while shown refreshes
 * an online-user label once a second. The count is projected from the last snapshot: the total
 * plus the growth rate times the seconds since the snapshot arrived. Show and Hide set _showed
 * before tweening, and OnTweenFinished reads that flag to start or stop the refresh coroutine. The
 * coroutine therefore starts only once a show move has finished. Non-forced moves turn NGUI input
 * off until the tween ends.
 */
using System.Collections;
using UnityEngine;

public class FirstGameWidget : MonoBehaviour
{
    public GameObject Content;

    public float Delay = 0.4f;

    public AnimationCurve ExpandCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

    public Vector3 HidePosition;

    public Vector3 ShowPosition;

    public UILabel TotalUsers;

    private TweenPosition _tweener;

    private bool _showed;
    
    private Data.UserCheckedData _data;

    private IEnumerator _updateCorutine;
    
    public void Show(Data.UserCheckedData data, bool forced, EmptyHandler onFinished)
    {
        // A repeat call in the same state is ignored unless forced; a forced call always
        // re-applies the position.
        if (_showed && !forced)
        {
            return;
        }

        _data = data;
        _showed = true;
        UpdateTotalUsersCount();

        Tween(ShowPosition, ExpandCurve, forced, onFinished);
    }

    public void Hide(bool forced, EmptyHandler onFinished)
    {
        if (!_showed && !forced)
        {
            return;
        }

        _showed = false;

        Tween(HidePosition, ExpandCurve, forced, onFinished);
    }

    private void Tween(Vector3 to, AnimationCurve curve, bool forced, EmptyHandler onFinished)
    {
        if (forced)
        {
            Content.transform.localPosition = to;
            OnTweenFinished(onFinished);
        }
        else
        {
            UICamera.ProcessEvents = false;

            _tweener = TweenPosition.Begin(Content, Delay, to);
            _tweener.animationCurve = curve;
            _tweener.onFinished.Add(new EventDelegate(() => OnTweenFinished(onFinished)));
        }
    }

    private void OnTweenFinished(EmptyHandler onFinished)
    {
        if (_showed)
        {
            // The null check keeps a second finished show from starting a parallel refresh loop.
            if (_updateCorutine == null)
            {
                _updateCorutine = UpdatingCoroutine();
                StartCoroutine(_updateCorutine);
            }
        }
        else
        {
            if (_updateCorutine != null)
            {
                StopCoroutine(_updateCorutine);
                _updateCorutine = null;
            }
        }

        UICamera.ProcessEvents = true;
        
        Destroy(_tweener);
        _tweener = null;

        if (onFinished != null)
        {
            onFinished();
        }
    }
    
    private IEnumerator UpdatingCoroutine()
    {
        while (_showed)
        {
            yield return new WaitForSeconds(1);
            UpdateTotalUsersCount();
        }
    }

    private void UpdateTotalUsersCount()
    {
        TotalUsers.text = string.Format(Language.Preloader.NowOnline, Helper.FormatNumberWithSeparator(CurrentTotalCount));
    }

    private int CurrentTotalCount
    {
        get
        {
            if (_data == null)
            {
                return 0;
            }

            // Example: TotalCount 1000 and GrowthRate 0.5, received 10 seconds ago, give
            // Round(1000 + 5) = 1005, shown with separators.
            return
                (int) System.Math.Round(_data.TotalCount +
                                        _data.GrowthRate * (System.DateTime.Now - _data.ReceiveTime).TotalSeconds);
        }
    }
}
