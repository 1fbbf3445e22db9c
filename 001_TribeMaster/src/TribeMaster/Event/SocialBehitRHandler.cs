/*
 * Shows a request popup about a hit tribe, read from "id", "count" and "hit_id", with an agree
 * button (handle 1) and a refuse button (handle 2). Either choice draws a random outcome, applies
 * it against the tribe and lowers that tribe's Count by count. It then appends the outcome record
 * and opens a notice whose show and close callbacks both run the inherited OnClick. Agreeing also
 * adds one to the Fight statistic. When no outcome is drawn, base.OnClick ends the event with no
 * change.
 */
using TribeMaster.Data;
using TribeMaster.Conf;
using UnityEngine.Events;

namespace TribeMaster.Event
{
	public class SocialBehitRHandler : SocialEventHandler 
	{
		private NoticeControl _notice_control;

		public SocialBehitRHandler (TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control) : base(tribe, control, manager) 
		{
			_notice_control = notice_control;
			_popup_info = ConfManager.Instance.PopupInfos ["SocialBehitR"];
		}

		protected override void OnHandle (EventInfo info)
		{
			base.OnHandle (info);

			int id = int.Parse (info._args ["id"].ToString ());
			int count = int.Parse (info._args ["count"].ToString ());
			int hit_id = int.Parse (info._args ["hit_id"].ToString ());

			SocialData data = _tribe_info.SocialInfo.GetSocial (id);
			BehitItem behit_conf = ConfManager.Instance.BehitItems [hit_id];

			string level_name = ConfManager.Instance.GetTribeLevel (data.Count).name;

			// The content template receives data.Name twice, as arguments 1 and 4; the record
			// template also gets the player's tribe name as argument 5.
			_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, behit_conf.name, count, data.Name)).AddButton (_popup_info.first, () => {
				OnAgreeClick (1, data, count);
			}).AddButton (_popup_info.second, () => {
				OnRefuseClick (2, data, count);
			}).FinishShow ();

			_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, behit_conf.name, count, data.Name, _tribe_info.Name.Value), true);		
		}

		/// <summary>
		/// Same steps as OnRefuseClick apart from the handle value and the Fight statistic.
		/// </summary>
		private void OnAgreeClick (int handle, SocialData data, int count)
		{
			SocialBack back_conf = RandomBack (handle);
			if (back_conf == null) {
				base.OnClick ();
				return;
			}

			// Count is lowered only after HandleBack has run with the tribe.
			HandleBack (back_conf, data);
			data.Count -= count;

			// Stat.Fight is shared with the agree path of SocialFightRHandler.
			GameControl.Instance.AchievManager.AddStat (Stat.Fight, 1);

			_tribe_info.AppendRecord (string.Format (back_conf.record1, _tribe_info.Name.Value, data.Name), false);
			// OnClick here is the parameterless inherited method, passed to both Show and
			// SetClose, so either way of leaving the notice ends the event.
			_notice_control.Show (OnClick);
			_notice_control.SetContent (string.Format (back_conf.popup, data.Name)).SetClose (OnClick);
		}

		private void OnRefuseClick (int handle, SocialData data, int count)
		{
			SocialBack back_conf = RandomBack (handle);
			if (back_conf == null) {
				base.OnClick ();
				return;
			}

			HandleBack (back_conf, data);
			data.Count -= count;

			_tribe_info.AppendRecord (string.Format (back_conf.record1, _tribe_info.Name.Value, data.Name), false);
			_notice_control.Show (OnClick);
			_notice_control.SetContent (string.Format (back_conf.popup, data.Name)).SetClose (OnClick);
		}			
	}
}
