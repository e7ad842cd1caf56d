/*
 * Shows the resource download's progress on NGUI widgets: a fill bar, a percent label, the time
 * left, the current file name and a file count. Every setter goes through setText or setActive,
 * which skip any widget left unassigned in the Inspector, so the page works with only some of them
 * wired.
 */
using UnityEngine;
using System;


public class csResourcesDownloadPage : MonoBehaviour
{
    [SerializeField] private UISprite   _spriteProgressBar;
    [SerializeField] private UILabel    _labelPercent;
    [SerializeField] private UILabel    _labelTime;
    [SerializeField] private UILabel    _labelFilename;
    [SerializeField] private UILabel    _labelCount;

    /// <summary>
    /// Write-only: true hides all five widgets and false shows them again.
    /// </summary>
    public bool isHideProgress
    {
        set
        {
            setActive(_spriteProgressBar, !value);
            setActive(_labelPercent, !value);
            setActive(_labelTime, !value);
            setActive(_labelFilename, !value);
            setActive(_labelCount, !value);
        }
    }

    public void SetDownloadStatus(float progress, float barValue, string percentText, string hour, string minute)
    {
        if (_spriteProgressBar != null)
        {
            _spriteProgressBar.fillAmount = barValue;
        }
        setText(_labelPercent, percentText + "%");
        // An empty hour clears the time label; otherwise the minute is padded to two digits, so
        // hour "1" and minute "5" show "1:05".
        setText(_labelTime, string.IsNullOrEmpty(hour) ? string.Empty : hour + ":" + minute.PadLeft(2, '0'));
    }

    public void SetDownloadFilename(string status, string countLabel)
    {
        setText(_labelFilename, status);
        setText(_labelCount, countLabel);
    }

    // Shows 100% and calls onFinished.
    public void SetFinishDownload(Action onFinished)
    {
        // An empty hour also clears the time-left label, and "100" is shown as "100%".
        SetDownloadStatus(1f, 1f, "100", string.Empty, string.Empty);
        onFinished();
    }

    private void setText(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }

    private void setActive(Component widget, bool active)
    {
        if (widget != null)
        {
            widget.gameObject.SetActive(active);
        }
    }
}
