/*
 * Settles an event where another tribe is hit and a helper tribe takes part, using the event's
 * "id", "count", "hit_id" and "help_id" arguments. OnCheck and OnHandle parse the same arguments
 * and append the same popup record. OnCheck applies the outcome at once when the base check fails.
 * OnHandle instead shows a popup whose button and close both go through OnClick. Both routes reach
 * BehitHandle with handle 1, which draws a random outcome, applies it and lowers the hit tribe's
 * Count.
 */
using TribeMaster.Data;
using TribeMaster.Conf;
using UnityEngine.Events;

namespace TribeMaster.Event
{
	public class SocialBehitHHandler : SocialEventHandler 
	{
		public SocialBehitHHandler (TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager) 
		{
			_popup_info = ConfManager.Instance.PopupInfos ["SocialBehitH"];
		}

		/// <summary>
		/// When the base check passes, this returns true and changes nothing; otherwise the event
		/// is logged and settled here with handle 1, with no popup, and false is returned.
		/// </summary>
		protected override bool OnCheck (EventInfo info)
		{
			if (base.OnCheck (info)) 
				return true;

			int id = int.Parse (info._args ["id"].ToString ());
			int count = int.Parse (info._args ["count"].ToString ());
			int hit_id = int.Parse (info._args ["hit_id"].ToString ());
			int help_id = int.Parse (info._args ["help_id"].ToString ());

			SocialData data = _tribe_info.SocialInfo.GetSocial (id);
			BehitItem hit_conf = ConfManager.Instance.BehitItems [hit_id];
			SocialData help_data = _tribe_info.SocialInfo.GetSocial (help_id);

			// The level name comes from Count before BehitHandle lowers it, so the text shows the
			// level from before the hit.
			string level_name = ConfManager.Instance.GetTribeLevel (data.Count).name;

			_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, hit_conf.name, count), true);

			BehitHandle (1, data, help_data, count);

			return false;
		}

		protected override void OnHandle (EventInfo info)
		{
			base.OnHandle (info);

			int id = int.Parse (info._args ["id"].ToString ());
			int count = int.Parse (info._args ["count"].ToString ());
			int hit_id = int.Parse (info._args ["hit_id"].ToString ());
			int help_id = int.Parse (info._args ["help_id"].ToString ());

			SocialData data = _tribe_info.SocialInfo.GetSocial (id);
			BehitItem hit_conf = ConfManager.Instance.BehitItems [hit_id];
			SocialData help_data = _tribe_info.SocialInfo.GetSocial (help_id);

			string level_name = ConfManager.Instance.GetTribeLevel (data.Count).name;

			// The button and the close action run the same OnClick(1, ...), so dismissing the
			// popup settles the event exactly as pressing the button does.
			_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, hit_conf.name, count)).AddButton (_popup_info.first, () => {
				OnClick (1, data, help_data, count);
			}).SetClose (() => {
				OnClick (1, data, help_data, count);
			}).FinishShow ();

			_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, hit_conf.name, count), true);		
		}

		private void OnClick (int handle, SocialData data, SocialData help_data, int count)
		{
			BehitHandle (handle, data, help_data, count);

			base.OnClick ();
		}

		private void BehitHandle (int handle, SocialData data, SocialData help_data, int count)
		{
			// When no outcome is drawn, neither HandleBack nor the Count change happens; OnClick
			// still calls base.OnClick afterwards.
			SocialBack back_conf = RandomBack (handle);
			if (back_conf == null)
				return;

			HandleBack (back_conf);
			// Example: Count 120 and count 30 leave 90; no lower bound is checked here.
			data.Count -= count;
			_tribe_info.AppendRecord (string.Format (back_conf.record1, help_data.Name, data.Name), false);
		}
	}
}
