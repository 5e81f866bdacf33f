/*
 * Shows tooltip messages through one static handle, the instance whose Awake ran last. OpenTooltip
 * slides tooltipRect to tooltipTarget over one second, and a delayed call closes it after the
 * message's duration. CloseTooltip slides it back to tooltipBase and, once Idle, opens the oldest
 * queued message. State moves from Idle to Opening, Opened, Closing and back to Idle, and any
 * request made outside Idle is queued. All tweens ignore time scale.
 */
using MoreMountains.Tools;
using System.Collections.Generic;
using UnityEngine;

public class TooltipHandle : MonoBehaviour
{
    [System.Serializable]
    public struct QueuedMessage
    {
        public string message;
        public float duration;
        public QueuedMessage(string msg, float dur)
        {
            message = msg;
            duration = dur;
        }
    }

    private enum TooltipMessageState { Idle, Opening, Opened, Closing }

    private static TooltipHandle _activeHandle;
    public static TooltipHandle ActiveHandle => _activeHandle;

    [SerializeField] private RectTransform tooltipRect;
    [SerializeField] private RectTransform tooltipBase;
    [SerializeField] private RectTransform tooltipTarget;

    private List<QueuedMessage> QueuedMessageList;
    private TooltipMessageState State;

    [SerializeField] private float duration = 1;

    private void Awake() => _activeHandle = this;
    private void Start()
    {
        State = TooltipMessageState.Idle;
        QueuedMessageList = new List<QueuedMessage>();
    }

    public static void SetDuration(float duration)
    {
        if (_activeHandle)
            _activeHandle.duration = duration;
    }

    public static void SetCacheAndOpenTooltip(string text)
    {
        OpenTooltip(text);
    }

    /// <summary>
    /// Without a handle the duration falls back to 0.
    /// </summary>
    public static void OpenTooltip(string text) => OpenTooltip(text, _activeHandle ? _activeHandle.duration : 0);
    public static void OpenTooltip(string text, float duration)
    {

        // If the handle or any of the three rects is missing, the message is neither shown nor
        // queued.
        if (_activeHandle && _activeHandle.tooltipRect && _activeHandle.tooltipTarget && _activeHandle.tooltipBase)
        {
            if (_activeHandle.State == TooltipMessageState.Idle)
            {
                _activeHandle.State = TooltipMessageState.Opening;

                // The text goes to the first TMP_Text under tooltipRect, inactive ones included; a
                // ConvertStringInputScript on it also caches and parses the text.
                var tmp = _activeHandle.tooltipRect.GetComponentInChildren<TMPro.TMP_Text>(true);
                if (tmp != null)
                {
                    tmp.text = text;
                    var str = tmp.GetComponent<ConvertStringInputScript>();
                    if (str != null)
                    {
                        str.SetCachedText(text);
                        str.Parse();
                    }
                }

                LeanTween.cancel(_activeHandle.tooltipRect.gameObject);
                LeanTween.moveLocal(_activeHandle.tooltipRect.gameObject, _activeHandle.tooltipTarget.localPosition, 1)
                    .setIgnoreTimeScale(true)
                    .setEaseInOutCirc()
                    .setOnComplete(() => {
                        _activeHandle.State = TooltipMessageState.Opened;
                        // With duration 2, a message slides in for 1 s, stays 2 s, then slides out
                        // for 1 s, about 4 s in all.
                        LeanTween.delayedCall(_activeHandle.tooltipRect.gameObject, duration, () => { CloseTooltip(); }).setIgnoreTimeScale(true);
                    });
            }
            else
                _activeHandle.QueuedMessageList.Add(new QueuedMessage(text,duration));
        }
    }

    public static void CloseTooltip() => CloseTooltip(1);
    public static void CloseTooltip(float duration)
    {
        if (_activeHandle && _activeHandle.tooltipRect && _activeHandle.tooltipTarget && _activeHandle.tooltipBase)
        {
            // Closing is set even from Idle or Opening, so the slide back and the queue check
            // always run.
            _activeHandle.State = TooltipMessageState.Closing;

            // Cancels the opening slide and a pending delayed close, so neither acts on a later message.
            LeanTween.cancel(_activeHandle.tooltipRect.gameObject);
            LeanTween.moveLocal(_activeHandle.tooltipRect.gameObject, _activeHandle.tooltipBase.localPosition, duration)
                .setEaseInOutCirc()
                .setIgnoreTimeScale(true)
                .setOnComplete(() => {
                    _activeHandle.State = TooltipMessageState.Idle;
                    if (_activeHandle.QueuedMessageList.Count > 0)
                    {
                        // Queued messages are handled first in, first out, each opened with its
                        // own stored duration.
                        QueuedMessage mess = _activeHandle.QueuedMessageList[0];
                        _activeHandle.QueuedMessageList.RemoveAt(0);
                        OpenTooltip(mess.message, mess.duration);
                    }
                });
        }
    }
}
