/*
 * Base for popup-driven tribe events: it caps how often a popup may appear, opens it with its
 * configured sound, title and content, and finishes the event on click. The base constructor
 * leaves _popup_info null, so every subclass must assign it before OnCheck or OnHandle run.
 * Subclass OnHandle methods call this one first, then overwrite the content with formatted text
 * and add buttons. Helpers pick weighted config entries, and HandlePeople adds randomly aged
 * members.
 */
using TribeMaster.Conf;
using TribeMaster.Data;
using System;

namespace TribeMaster.Event
{
    public class CommonHandler : EventHandler
    {
        protected PopupInfo _popup_info;
        protected PopupControl _popup_control;

        public CommonHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
        {
            _popup_info = null;
            _popup_control = control;
        }

        protected override bool OnCheck(EventInfo info)
        {
            // A limit of zero or less means no cap. Otherwise the check fails once the recorded
            // show count for the key reaches the limit; for example, with limit 2 the third event
            // fails.
            if (_popup_info.limit > 0 && _tribe_info.RecordInfo.GetPopup(_popup_info.key) >= _popup_info.limit)
                return false;
            return true;
        }

        protected override void OnHandle(EventInfo info)
        {
            // The show count is raised before the popup opens, and this is the count OnCheck
            // compares against the limit.
            _tribe_info.RecordInfo.AddPopup(_popup_info.key, 1);
            _popup_control.StartShow()
                .PlaySound(_popup_info.sound)
                .SetTitle(_popup_info.title)
                .SetContent(_popup_info.content);
        }

        protected override void OnFinish()
        {
        }

        protected virtual void OnClick()
        {
            Finish();
        }

        /// <summary>
        /// Walks the list, subtracting each weight from the draw, so each entry is chosen in
        /// proportion to its weight. For example, weights 3, 5, 2 (total 10) and a draw of 6: 6 is
        /// not below 3, leaving 3, which is below 5, so the second entry is chosen. An empty list
        /// or all-zero weights give null.
        /// </summary>
        protected RandomFigure1 GetRandomFigure1()
        {
            int total_weight = 0;
            ConfManager conf_manager = ConfManager.Instance;
            foreach (RandomFigure1 value in conf_manager.RandomFigure1s)
                total_weight += value.weight;
            if (total_weight == 0)
                return null;
            int rand = conf_manager.Random(0, total_weight);
            foreach (RandomFigure1 value in conf_manager.RandomFigure1s)
            {
                if (rand < value.weight)
                    return value;
                rand -= value.weight;
            }
            return null;
        }

        /// <summary>
        /// Uses the same walk, but the list is keyed by the tribe's fortune level and the draw
        /// comes from Random(0, 100), so weights act as percentages. A missing level, or weights
        /// summing to no more than the draw, gives null.
        /// </summary>
        protected RandomFigure2 GetRandomFigure2()
        {
            ConfManager conf_manager = ConfManager.Instance;
            int index = _tribe_info.Fortune.Value;
            TribeFortune tribe_fortune = conf_manager.GetTribeFortune(index);
            int key = tribe_fortune.level;
            if (!conf_manager.RandomFigure2s.ContainsKey(key))
                return null;
            int rand = conf_manager.Random(0, 100);
            foreach (RandomFigure2 value in conf_manager.RandomFigure2s[key])
            {
                if (rand < value.weight)
                    return value;
                rand -= value.weight;
            }
            return null;
        }

        /// <summary>
        /// Same selection as GetRandomFigure2, over RandomFigure3s.
        /// </summary>
        protected RandomFigure3 GetRandomFigure3()
        {
            ConfManager conf_manager = ConfManager.Instance;
            int index = _tribe_info.Fortune.Value;
            TribeFortune tribe_fortune = conf_manager.GetTribeFortune(index);
            int key = tribe_fortune.level;
            if (!conf_manager.RandomFigure3s.ContainsKey(key))
                return null;
            int rand = conf_manager.Random(0, 100);
            foreach (RandomFigure3 value in conf_manager.RandomFigure3s[key])
            {
                if (rand < value.weight)
                    return value;
                rand -= value.weight;
            }
            return null;
        }

        /// <summary>
        /// Same selection as GetRandomFigure2, over RandomPeople2s.
        /// </summary>
        protected RandomPeople2 GetRandomPeople2()
        {
            ConfManager conf_manager = ConfManager.Instance;
            int index = _tribe_info.Fortune.Value;
            TribeFortune tribe_fortune = conf_manager.GetTribeFortune(index);
            int key = tribe_fortune.level;
            if (!conf_manager.RandomPeople2s.ContainsKey(key))
                return null;
            int rand = conf_manager.Random(0, 100);
            foreach (RandomPeople2 value in conf_manager.RandomPeople2s[key])
            {
                if (rand < value.weight)
                    return value;
                rand -= value.weight;
            }
            return null;
        }

        /// <summary>
        /// For each of count members, picks an entry and an age between down_age and up_age + 1 as
        /// Random's bounds. The birth year is the current year minus that age. If no entry is
        /// drawn, the loop stops early, but DoCountChange still runs once.
        /// </summary>
        protected void HandlePeople(int count)
        {
            RandomPeople2 rdp = null;
            ConfManager conf_manager = ConfManager.Instance;
            int year = _tribe_info.TimeManager.CurrentYear;
            int age = 0;
            for (int i = 0; i < count; i++)
            {
                rdp = GetRandomPeople2();
                if (rdp == null)
                    break;
                age = conf_manager.Random(rdp.down_age, rdp.up_age + 1);
                // A draw above male_rate uses the (1, 0) pair; otherwise the (0, 1) pair is used.
                if (rdp.male_rate < conf_manager.Random(0, 100))
                    _tribe_info.MemberInfo.UpdMember(year - age, 1, 0);
                else
                    _tribe_info.MemberInfo.UpdMember(year - age, 0, 1);
            }
            _tribe_info.DoCountChange();
        }
    }
}
