/*
 * Handles another entry asking to join the player's tribe. On agree, every member of that entry is
 * turned into a tribe member by HandlePeople, the entry's Count is set to 0, and the notice leads
 * into the allocation view. On refuse, the notice leads to the base OnClick. Both answers first
 * draw a response config with RandomBack and end at once if none exists.
 */
using System;
using Data = TribeMaster.Data;
using Conf = TribeMaster.Conf;

namespace TribeMaster.Event
{
	/// <summary>
	/// Social join handler.
	/// </summary>
	public class SocialJoinHandler : SocialEventHandler
	{
		private NoticeControl _notice_control;
		/// <summary>
		/// The allocation view opened after a join is accepted; its close is hidden, so the player
		/// leaves it through its show callback.
		/// </summary>
		private AllocControl _alloc_control;

		public SocialJoinHandler (Data.TribeInfo tribe, 
		                          PopupControl control, IEventManager manager,
		                          NoticeControl notice_control,
		                          AllocControl alloc_control) :
			base (tribe, control, manager)
		{
			_notice_control = notice_control;
			_alloc_control = alloc_control;
			_popup_info = Conf.ConfManager.Instance.PopupInfos["SocialJoin"];
		}

		protected override void OnHandle (EventInfo info)
		{
			base.OnHandle (info);
			int id = int.Parse(info._args["id"].ToString());
			Data.SocialData data = _tribe_info.SocialInfo.GetSocial(id);
			string level = Conf.ConfManager.Instance.GetTribeLevel(data.Count).name;
			// The popup shows the entry's head count as the third argument, which is how many
			// members joining would add.
			_popup_control.SetContent(string.Format(_popup_info.content, level, 
			                                        data.Name, data.Count))
				.AddButton(_popup_info.first, () =>
				{
					OnAgreeClick(1, data);
				})
				.AddButton(_popup_info.second, () =>
				{
					OnRefuseClick(2, data);
				})
				.FinishShow();
			_tribe_info.AppendRecord(string.Format(_popup_info.record, level, 
			                                       data.Name, _tribe_info.Name.Value));
		}

		/// <summary>
		/// Ons the agree click.
		/// </summary>
		private void OnAgreeClick(int handle, Data.SocialData data)
		{
			Conf.SocialBack conf = RandomBack(handle);
			if(conf == null)
			{
				OnClick();
				return;
			}
			// HandlePeople loops data.Count times, so it must run before Count is set to 0; the
			// other order would add nobody.
			HandlePeople(data);
			data.Count = 0;
			HandleBack(conf, data);
			_tribe_info.AppendRecord(string.Format(conf.record1, 
			                                       _tribe_info.Name.Value, data.Name), false);
			// The notice's show callback and close both go to OnAllocClick rather than OnClick,
			// opening the allocation view.
			_notice_control.Show(OnAllocClick);
			_notice_control.SetContent(string.Format(conf.popup, data.Name))
				.SetClose(OnAllocClick, 5);
		}

		/// <summary>
		/// Ons the refuse click.
		/// </summary>
		private void OnRefuseClick(int handle, Data.SocialData data)
		{
			Conf.SocialBack conf = RandomBack(handle);
			if(conf == null)
			{
				OnClick();
				return;
			}
			// Refusing leaves the entry's Count untouched and adds no members.
			HandleBack(conf, data);
			_tribe_info.AppendRecord(string.Format(conf.record1, 
			                                       _tribe_info.Name.Value, data.Name), false);
			_notice_control.Show(OnClick);
			_notice_control.SetContent(string.Format(conf.popup, data.Name))
				.SetClose(OnClick, 5);
		}

		/// <summary>
		/// Ons the alloc click.
		/// </summary>
		private void OnAllocClick()
		{
			_alloc_control.Show(OnClick);
			// HideClose is called after Show, so the view's show callback is the way back to
			// OnClick.
			_alloc_control.HideClose();
		}

		/// <summary>
		/// Handles the people.
		/// </summary>
		/// <param name="data">Data.</param>
		private void HandlePeople(Data.SocialData data)
		{
			// Adds one member per head in data.Count. Each uses its own RandomPeople2 draw and
			// stops early if a draw is null. Birth year is the current year minus the age, e.g.
			// 100 − 20 gives 80.
			Conf.RandomPeople2 rand_conf = null;
			Conf.ConfManager conf = Conf.ConfManager.Instance;
			int curr_year = _tribe_info.TimeManager.CurrentYear;
			int age = 0;
			for(int i = 0; i < data.Count; i++)
			{
				rand_conf = GetRandomPeople2();
				if(rand_conf == null)
				{
					break;
				}
				// up_age + 1 is passed as the upper argument.
				age = conf.Random(rand_conf.down_age, rand_conf.up_age + 1);
				// Example: male_rate 60 and a roll of 75 give 60 < 75, so the call with 1 in the
				// second-to-last argument is taken.
				if(rand_conf.male_rate < conf.Random(0, 100))
				{
					_tribe_info.MemberInfo.UpdMember(curr_year - age, 1, 0);
				}
				else
				{
					_tribe_info.MemberInfo.UpdMember(curr_year - age, 0, 1);
				}
			}
			// DoCountChange is called once after the loop, not per member.
			_tribe_info.DoCountChange();
		}
	}
}
