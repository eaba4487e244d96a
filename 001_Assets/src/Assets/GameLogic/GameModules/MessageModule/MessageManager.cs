/*
 * Callers anywhere queue notices through addNotifyString, and Update drains them one per call in
 * arrival order. Each notice goes to UIMsgCenter, or to MainUI when it shows or hides a block. A
 * notice whose target doesn't exist yet stays at the head of the queue.
 */
using System.Collections.Generic;

namespace Assets.GameLogic.GameModules.MessageModule
{
    /// <summary>
    /// _showUI and _hideUI carry a UI block name in notifyString; the other types pass notifyString
    /// to UIMsgCenter.
    /// </summary>
    public enum NotifyType
    {
        _string,
        _system,
        _sprite,
        _showUI,
        _hideUI
    }

    public class NotifyInfo
    {
        public string notifyString;
        public NotifyType type;
    }

    /// <summary>
    /// Queues the notices raised anywhere in the game and hands one per frame to the message center
    /// (texts, sprites, system notices) or to MainUI (blocks to show or hide), once these are up.
    /// </summary>
    public class MessageManager
    {
        private readonly Queue<NotifyInfo> _notifies = new Queue<NotifyInfo>();

        public void addNotifyString(NotifyInfo info)
        {
            _notifies.Enqueue(info);
        }

        public void addNotifyString(string notifyString, NotifyType type)
        {
            NotifyInfo info = new NotifyInfo();
            info.notifyString = notifyString;
            info.type = type;
            addNotifyString(info);
        }

        public void Update()
        {
            if (_notifies.Count == 0)
            {
                return;
            }
            // Peek rather than Dequeue, so a notice whose target isn't up is kept and retried on
            // the next call; notices behind it wait too, which keeps their order.
            NotifyInfo info = _notifies.Peek();
            bool toUI = info.type == NotifyType._showUI || info.type == NotifyType._hideUI;
            // Show and hide notices need MainUI; every other type needs UIMsgCenter.
            if (toUI ? MainUI.Instance == null : UIMsgCenter.Instance == null)
            {
                return;
            }
            _notifies.Dequeue();
            switch (info.type)
            {
                case NotifyType._string:
                    UIMsgCenter.Notify(info.notifyString, true);
                    break;
                case NotifyType._system:
                    UIMsgCenter.SystemNotify(info.notifyString, true);
                    break;
                case NotifyType._sprite:
                    UIMsgCenter.SpriteNotify(info.notifyString, true);
                    break;
                case NotifyType._showUI:
                    MainUI.Instance.ShowUIBlock(info.notifyString);
                    break;
                case NotifyType._hideUI:
                    // Hiding reuses ShowUIBlock with false.
                    MainUI.Instance.ShowUIBlock(info.notifyString, false);
                    break;
            }
        }
    }
}
