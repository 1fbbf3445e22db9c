/*
 * Handles special tribe events: each handler shows a popup built from a config entry and turns the
 * player's choice into changes to the shared tribe state. The constructor picks the popup config
 * from ConfManager by a fixed key and stores it in _popup_info, which OnHandle later reads, so it
 * must be set before any event is handled. OnHandle calls base.OnHandle, reads numeric arguments
 * from the event, looks up item data, fills the popup text and often appends a record. Button
 * callbacks then usually draw an outcome with RandomBack, apply it with HandleBack, and may chain
 * a notice or an allocation panel. Most paths end by calling OnClick.
 */
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class NaturalHitHandler : SpecialEventHandler
    {
        /// <summary>
        /// Shows the result of the face choice; its close callback decides how many members are
        /// lost.
        /// </summary>
        private NoticeControl _notice_control;
        /// <summary>
        /// Opened after a partial loss so the player can reassign the remaining members.
        /// </summary>
        private AllocControl _alloc_control;

        public NaturalHitHandler(TribeInfo tribe, PopupControl control, IEventManager manager,
            NoticeControl notice_control, AllocControl alloc_control) :
            base(tribe, control, manager)
        {
            _notice_control = notice_control;
            _alloc_control = alloc_control;
            // OnHandle formats content, first and second from this entry.
            _popup_info = ConfManager.Instance.PopupInfos["NaturalHit"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            // Arguments are converted to text and then parsed, so a boxed int and a numeric string
            // both work; int.Parse throws FormatException on non-numeric text.
            int id = int.Parse(info._args["id"].ToString());
            int count = int.Parse(info._args["count"].ToString());
            BehitItem conf = ConfManager.Instance.BehitItems[id];
            // The content gets the item name as {0} and the count as {1}. The first button uses
            // handle 1 (face the hit) and the second uses handle 2 (offer via an advert); each
            // handle is later passed to RandomBack.
            _popup_control.
                SetContent(string.Format(_popup_info.content, conf.name, count)).
                AddButton(_popup_info.first, () => { OnFaceClick(1, count, conf); }).
                AddButton(_popup_info.second, () => { OnOfferClick(2, conf); }).
                FinishShow();
        }

        /// <summary>
        /// If no outcome is drawn for the handle, the event finishes at once. Otherwise the value
        /// returned by HandleBack goes into popup1 as {1}, with count as {0}. record1 gets the
        /// tribe name, item name and count, in that order.
        /// </summary>
        private void OnFaceClick(int handle, int count, BehitItem conf)
        {
            EventBack back = RandomBack(handle);
            if (back == null)
            {
                OnClick();
                return;
            }
            int value = HandleBack(back);
            // The callback captures count, so member loss is applied only after the player
            // dismisses the notice.
            _notice_control.Show(() => { OnNoticeClick(count); });
            _notice_control.SetContent(string.Format(back.popup1, count, value));
            _tribe_info.AppendRecord(string.Format(
                back.record1, _tribe_info.Name.Value, conf.name, count), true);
        }

        /// <summary>
        /// When the Advert active type is on, no advert is shown and AdsCallback runs directly with
        /// the Reward kind. Otherwise a rewarded advert must be available first.
        /// </summary>
        public void OnOfferClick(int handle, BehitItem conf)
        {
            if (GameControl.Instance.ActiveManager.IsActive(ActiveType.Advert))
            {
                AdsCallback((int)AdvertType.Reward, handle, conf);
            }
            else {
                if (!AdsControl.Instance.CanReward())
                {
                    // Returns without drawing an outcome and without calling OnClick.
                    _popup_control.SetPrompt(ConfManager.Instance.ShowInfos["OfferError1"]);
                    return;
                }
                // The advert name is ignored; only the returned type is forwarded, cast to int, as
                // the kind.
                AdsControl.Instance.ShowReward((string name, AdvertType type) => {
                    AdsCallback((int)type, handle, conf);
                });
            }
        }

        /// <summary>
        /// There are three cases. A count equal to the whole tribe ends the stage; zero simply
        /// finishes; anything else removes that many members aged 0 up to AgeLimit. For example,
        /// with TotalCount 10 and count 3, the third branch removes 3 members and reopens
        /// allocation.
        /// </summary>
        private void OnNoticeClick(int count)
        {
            if (count == _tribe_info.TotalCount)
            {
                // OnClick runs before HandleEnd, so the event closes before the Behit ending is
                // handled.
                OnClick();
                StageManager.Instance.HandleEnd(EndingType.Behit, -1);
            }
            else if (count == 0)
            {
                OnClick();
            }
            else {
                _tribe_info.MemberInfo.RandReduce(0, ConfManager.Instance.GlobalInfos["AgeLimit"], count);
                // The allocation is reset after the reduction because the members it referred to
                // may have been removed.
                _tribe_info.AllocInfo.ResetAlloc();
                _alloc_control.Show(OnClick);
                // Hiding the close button means the panel can only finish through its confirm
                // path, which calls OnClick.
                _alloc_control.HideClose();
            }
        }

        /// <summary>
        /// Unlike the face path, no members are lost here. A failed advert only shows a prompt, and
        /// a successful one draws an outcome for the given handle.
        /// </summary>
        private void AdsCallback(int kind, int handle, BehitItem conf)
        {
            if (kind == (int)AdvertType.FAIL)
            {
                // Returns without OnClick, and no outcome is applied.
                _popup_control.SetPrompt(ConfManager.Instance.ShowInfos["OfferError2"]);
                return;
            }
            EventBack back = RandomBack(handle);
            if (back == null)
            {
                OnClick();
                return;
            }
            HandleBack(back);
            _notice_control.Show(() => { OnClick(); });
            // popup1 is shown unformatted here, and record1 is formatted with only the tribe name
            // and item name.
            _notice_control.SetContent(back.popup1);
            _tribe_info.AppendRecord(string.Format(
                back.record1, _tribe_info.Name.Value, conf.name), true);
        }
    }

    /// <summary>
    /// Shows a fixed popup and, on OK or close, applies one randomly drawn outcome for handle 1.
    /// </summary>
    public class GodfAppearHandler : SpecialEventHandler
    {
        public GodfAppearHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
            base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["GodfAppear"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            // The close callback is the same as the button's, so closing the popup has the same
            // effect as pressing OK; 5 is passed through as given.
            _popup_control.
                SetContent(_popup_info.content).
                AddButton(_popup_info.first, () => { OnOkClick(1); }).
                SetClose(() => { OnOkClick(1); }, 5).
                FinishShow();
            // The record is written when the popup opens, before the player chooses.
            _tribe_info.AppendRecord(string.Format(
                _popup_info.record, _tribe_info.Name.Value), true);
        }

        /// <summary>
        /// If no outcome is drawn, the event just finishes; otherwise the outcome is applied and
        /// the event finishes.
        /// </summary>
        private void OnOkClick(int handle)
        {
            EventBack back = RandomBack(handle);
            if (back == null)
            {
                OnClick();
                return;
            }
            HandleBack(back);
            OnClick();
        }
    }

    /// <summary>
    /// Reports a group of newcomers and, on OK, applies the count and reopens member allocation.
    /// </summary>
    public class RefugeeJoinHandler : SpecialEventHandler
    {
        private AllocControl _alloc_control;

        public RefugeeJoinHandler(TribeInfo tribe, PopupControl control,
            IEventManager manager, AllocControl alloc_control) :
            base(tribe, control, manager)
        {
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["RefugeeJoin"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            // The count fills the content as {0} and comes first in the record, before the tribe
            // name.
            int count = int.Parse(info._args["count"].ToString());
            _popup_control.
                SetContent(string.Format(_popup_info.content, count)).
                AddButton(_popup_info.first, () => { OnOkClick(1, count); }).
                FinishShow();
            _tribe_info.AppendRecord(string.Format(
                _popup_info.record, count, _tribe_info.Name.Value), true);
        }

        private void OnOkClick(int handle, int count)
        {
            // The count is passed to the base HandlePeople before the panel opens, so the
            // allocation panel sees the updated membership.
            HandlePeople(count);
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }
    }

    /// <summary>
    /// Only informs about a figure and its field; it has no outcome draw and, unlike
    /// FigureAwakeHandler, writes no record.
    /// </summary>
    public class FigureOddityHandler : SpecialEventHandler
    {
        public FigureOddityHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
            base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["FigureOddity"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            // The figure is found by the id argument, and its Fieldt selects the field config
            // whose name fills the text.
            FigureData data = _tribe_info.FigureInfo.GetFigure(id);
            FieldItem conf = ConfManager.Instance.FieldItems[data.Fieldt];
            _popup_control.
                SetContent(string.Format(_popup_info.content, data.Name, conf.name)).
                AddButton(_popup_info.first, OnClick).
                SetClose(OnClick, 5).
                FinishShow();
        }
    }

    /// <summary>
    /// Same lookup and popup as FigureOddityHandler, but it also records the figure name and field
    /// name under the tribe name.
    /// </summary>
    public class FigureAwakeHandler : SpecialEventHandler
    {
        public FigureAwakeHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
            base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["FigureAwake"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            FigureData data = _tribe_info.FigureInfo.GetFigure(id);
            FieldItem conf = ConfManager.Instance.FieldItems[data.Fieldt];
            _popup_control.
                SetContent(string.Format(_popup_info.content, data.Name, conf.name)).
                AddButton(_popup_info.first, OnClick).
                SetClose(OnClick, 5).
                FinishShow();
            _tribe_info.AppendRecord(string.Format(
                _popup_info.record, _tribe_info.Name.Value, data.Name, conf.name), true);
        }
    }

    /// <summary>
    /// Announces an oddity taken from OddityItems by id and applies one drawn outcome for handle 1
    /// on OK or close.
    /// </summary>
    public class ChiefOddityHandler : SpecialEventHandler
    {
        public ChiefOddityHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
            base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["ChiefOddity"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            OddityItem conf = ConfManager.Instance.OddityItems[id];
            _popup_control.
                SetContent(string.Format(_popup_info.content, conf.name)).
                AddButton(_popup_info.first, () => { OnOkClick(1, conf); }).
                SetClose(() => { OnOkClick(1, conf); }, 5).
                FinishShow();
            _tribe_info.AppendRecord(string.Format(
                _popup_info.record, _tribe_info.Name.Value, conf.name), true);
        }

        /// <summary>
        /// A missing outcome still finishes the event, so the popup never blocks.
        /// </summary>
        private void OnOkClick(int handle, OddityItem conf)
        {
            EventBack back = RandomBack(handle);
            if (back == null)
            {
                OnClick();
                return;
            }
            HandleBack(back);
            OnClick();
        }
    }

    /// <summary>
    /// Reports a figure with its field and field value, then has the player reassign members.
    /// </summary>
    public class ChiefSeekerHandler : SpecialEventHandler
    {
        private AllocControl _alloc_control;

        public ChiefSeekerHandler(TribeInfo tribe, PopupControl control, IEventManager manager,
            AllocControl alloc_control) : base(tribe, control, manager)
        {
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["ChiefSeeker"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            FigureData data = _tribe_info.FigureInfo.GetFigure(id);
            FieldItem conf = ConfManager.Instance.FieldItems[data.Fieldt];
            // Fieldv is cast to int before formatting as {2}.
            _popup_control.
                SetContent(string.Format(
                    _popup_info.content, data.Name, conf.name, (int)data.Fieldv)).
                AddButton(_popup_info.first, () => { OnOkClick(1); }).
                FinishShow();
            // The record arguments are in this order: figure name, field name, then tribe name.
            _tribe_info.AppendRecord(string.Format(
                _popup_info.record, data.Name, conf.name, _tribe_info.Name.Value), true);
        }

        private void OnOkClick(int handle)
        {
            // The count change is applied before the allocation panel opens, so the panel starts
            // from the changed numbers.
            _tribe_info.DoCountChange();
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }
    }

    /// <summary>
    /// Removes count members from the age section at index 1 and adds the same number to the death
    /// count, whether the player presses OK or closes the popup.
    /// </summary>
    public class DeathPoisonHandler : SpecialEventHandler
    {
        public DeathPoisonHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
            base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["DeathPoison"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int count = int.Parse(info._args["count"].ToString());
            _popup_control.
                SetContent(string.Format(_popup_info.content, count)).
                AddButton(_popup_info.first, () => { OnOkClick(count); }).
                SetClose(() => { OnOkClick(count); }, 5).
                FinishShow();
            _tribe_info.AppendRecord(string.Format(
                _popup_info.record, _tribe_info.Name.Value, count), true);
        }

        protected void OnOkClick(int count)
        {
            SectionAge age = ConfManager.Instance.SectionAges[1];
            _tribe_info.MemberInfo.RandReduce(age, count);
            // DeathCount grows by the requested count, in step with the members removed by
            // RandReduce.
            _tribe_info.MemberInfo.DeathCount += count;
            OnClick();
        }
    }

    /// <summary>
    /// Same effect as DeathPoisonHandler, but with its own text and record.
    /// </summary>
    public class DeathRiverHandler : SpecialEventHandler
    {
        public DeathRiverHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
            base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["DeathRiver"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int count = int.Parse(info._args["count"].ToString());
            _popup_control.
                SetContent(string.Format(_popup_info.content, count)).
                AddButton(_popup_info.first, () => { OnOkClick(count); }).
                SetClose(() => { OnOkClick(count); }, 5).
                FinishShow();
            _tribe_info.AppendRecord(string.Format(
                _popup_info.record, _tribe_info.Name.Value, count), true);
        }

        protected void OnOkClick(int count)
        {
            SectionAge age = ConfManager.Instance.SectionAges[1];
            _tribe_info.MemberInfo.RandReduce(age, count);
            _tribe_info.MemberInfo.DeathCount += count;
            OnClick();
        }
    }

    /// <summary>
    /// Has no close callback, so the OK button is the only way to apply the loss.
    /// </summary>
    public class DeathHuntHandler : SpecialEventHandler
    {
        public DeathHuntHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
            base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["DeathHunt"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int count = int.Parse(info._args["count"].ToString());
            _popup_control.
                SetContent(string.Format(_popup_info.content, count)).
                AddButton(_popup_info.first, () => { OnOkClick(count); }).
                FinishShow();
            _tribe_info.AppendRecord(string.Format(
                _popup_info.record, _tribe_info.Name.Value, count), true);
        }

        protected void OnOkClick(int count)
        {
            SectionAge age = ConfManager.Instance.SectionAges[2];
            // The dead are taken out of allocation slot 2 before members are reduced in age
            // section 2, keeping the slot count in step. For example, a slot count of 5 with count
            // 2 becomes 3.
            _tribe_info.AllocInfo.GetAlloc(2).Count -= count;
            _tribe_info.MemberInfo.RandReduce(age, count);
            _tribe_info.MemberInfo.DeathCount += count;
            OnClick();
        }
    }

    /// <summary>
    /// Same as DeathHuntHandler, except that the loss is taken from allocation slot 3.
    /// </summary>
    public class DeathCollectHandler : SpecialEventHandler
    {
        public DeathCollectHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
            base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["DeathCollect"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int count = int.Parse(info._args["count"].ToString());
            _popup_control.
                SetContent(string.Format(_popup_info.content, count)).
                AddButton(_popup_info.first, () => { OnOkClick(count); }).
                FinishShow();
            _tribe_info.AppendRecord(string.Format(
                _popup_info.record, _tribe_info.Name.Value, count), true);
        }

        protected void OnOkClick(int count)
        {
            SectionAge age = ConfManager.Instance.SectionAges[2];
            // The count is subtracted from slot 3 as is; the value is not checked against the
            // slot's current count.
            _tribe_info.AllocInfo.GetAlloc(3).Count -= count;
            _tribe_info.MemberInfo.RandReduce(age, count);
            _tribe_info.MemberInfo.DeathCount += count;
            OnClick();
        }
    }

    /// <summary>
    /// On OK, applies a drawn outcome for handle 1 and shows its value in a notice that finishes
    /// the event.
    /// </summary>
    public class HuntHarvestHandler : SpecialEventHandler
    {
        private NoticeControl _notice_control;

        public HuntHarvestHandler(TribeInfo tribe, PopupControl control,
            IEventManager manager, NoticeControl notice_control) :
            base(tribe, control, manager)
        {
            _notice_control = notice_control;
            _popup_info = ConfManager.Instance.PopupInfos["HuntHarvest"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            AnimalItem conf = ConfManager.Instance.AnimalItems[id];
            _popup_control.
                SetContent(string.Format(_popup_info.content, conf.name)).
                AddButton(_popup_info.first, () => { OnOkClick(1); }).
                FinishShow();
            _tribe_info.AppendRecord(string.Format(
                _popup_info.record, _tribe_info.Name.Value, conf.name), true);
        }

        private void OnOkClick(int handle)
        {
            EventBack back = RandomBack(handle);
            if (back == null)
            {
                OnClick();
                return;
            }
            int value = HandleBack(back);
            _notice_control.Show(OnClick);
            // The value returned by HandleBack fills popup1 as {0}.
            _notice_control.SetContent(string.Format(back.popup1, value));
        }
    }

    /// <summary>
    /// Same flow as HuntHarvestHandler, but the name comes from VgtableItems.
    /// </summary>
    public class CollectHarveHandler : SpecialEventHandler
    {
        private NoticeControl _notice_control;

        public CollectHarveHandler(TribeInfo tribe, PopupControl control,
            IEventManager manager, NoticeControl notice_control) :
            base(tribe, control, manager)
        {
            _notice_control = notice_control;
            _popup_info = ConfManager.Instance.PopupInfos["CollectHarve"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            VgtableItem conf = ConfManager.Instance.VgtableItems[id];
            _popup_control.
                SetContent(string.Format(_popup_info.content, conf.name)).
                AddButton(_popup_info.first, () => { OnOkClick(1); }).
                FinishShow();
            _tribe_info.AppendRecord(string.Format(
                _popup_info.record, _tribe_info.Name.Value, conf.name), true);
        }

        private void OnOkClick(int handle)
        {
            EventBack back = RandomBack(handle);
            if (back == null)
            {
                OnClick();
                return;
            }
            int value = HandleBack(back);
            _notice_control.Show(OnClick);
            _notice_control.SetContent(string.Format(back.popup1, value));
        }
    }

    /// <summary>
    /// Chains three steps: the popup, then a notice with the outcome value, then an allocation
    /// panel whose completion calls OnClick.
    /// </summary>
    public class FarmDamageHandler : SpecialEventHandler
    {
        private NoticeControl _notice_control;
        private AllocControl _alloc_control;

        public FarmDamageHandler(TribeInfo tribe, PopupControl control, IEventManager manager,
            NoticeControl notice_control, AllocControl alloc_control) :
            base(tribe, control, manager)
        {
            _notice_control = notice_control;
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["FarmDamage"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            _popup_control.
                SetContent(_popup_info.content).
                AddButton(_popup_info.first, () => { OnOkClick(1); }).
                FinishShow();
            _tribe_info.AppendRecord(string.Format(
                _popup_info.record, _tribe_info.Name.Value), true);
        }

        private void OnOkClick(int handle)
        {
            EventBack back = RandomBack(handle);
            if (back == null)
            {
                OnClick();
                return;
            }
            int value = HandleBack(back);
            // Dismissing the notice opens allocation instead of finishing, so the player reassigns
            // members before the event ends.
            _notice_control.Show(OnAllocClick);
            _notice_control.SetContent(string.Format(back.popup1, value));
        }

        /// <summary>
        /// The close button is hidden, so OnClick is reached only through the panel's own
        /// completion.
        /// </summary>
        private void OnAllocClick()
        {
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }
    }

    /// <summary>
    /// Same three-step chain as FarmDamageHandler (popup, notice, allocation), with its own config
    /// key.
    /// </summary>
    public class BreedDamageHandler : SpecialEventHandler
    {
        private NoticeControl _notice_control;
        private AllocControl _alloc_control;

        public BreedDamageHandler(TribeInfo tribe, PopupControl control, IEventManager manager,
            NoticeControl notice_control, AllocControl alloc_control) :
            base(tribe, control, manager)
        {
            _notice_control = notice_control;
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["BreedDamage"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            _popup_control.
                SetContent(_popup_info.content).
                AddButton(_popup_info.first, () => { OnOkClick(1); }).
                FinishShow();
            _tribe_info.AppendRecord(string.Format(
                _popup_info.record, _tribe_info.Name.Value), true);
        }

        private void OnOkClick(int handle)
        {
            EventBack back = RandomBack(handle);
            if (back == null)
            {
                OnClick();
                return;
            }
            int value = HandleBack(back);
            // Dismissing the notice leads to OnAllocClick, not straight to OnClick.
            _notice_control.Show(OnAllocClick);
            _notice_control.SetContent(string.Format(back.popup1, value));
        }

        /// <summary>
        /// The event finishes only when the allocation panel completes.
        /// </summary>
        private void OnAllocClick()
        {
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }
    }
}
