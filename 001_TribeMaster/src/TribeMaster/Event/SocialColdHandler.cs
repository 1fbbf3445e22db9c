/*
 * Handles the cold social event. An entry id, a count and a text come from the event arguments. A
 * one-button popup shows level, name and text, and a record is logged. Clicking the button or
 * closing the popup removes that count from the entry, then calls the base OnClick.
 */
using System;
using Data = TribeMaster.Data;
using Conf = TribeMaster.Conf;

namespace TribeMaster.Event
{
	/// <summary>
	/// Social cold handler.
	/// </summary>
	public class SocialColdHandler : SocialEventHandler
	{
		public SocialColdHandler (Data.TribeInfo tribe, 
		                          PopupControl control, IEventManager manager) :
			base (tribe, control, manager)
		{
			_popup_info = Conf.ConfManager.Instance.PopupInfos["SocialCold"];
		}

		protected override void OnHandle (EventInfo info)
		{
			base.OnHandle (info);
			int id = int.Parse(info._args["id"].ToString());
			int count = int.Parse(info._args["count"].ToString());
			string desc = info._args["desc"].ToString();
			Data.SocialData data = _tribe_info.SocialInfo.GetSocial(id);
			// The level shown reflects Count as it is before this event's loss.
			string level = Conf.ConfManager.Instance.GetTribeLevel(data.Count).name;
			_popup_control.SetContent(string.Format(_popup_info.content, level, 
			                                        data.Name, desc))
				.AddButton(_popup_info.first, () =>
				{
					OnClick(1, data, count);
				})
				.SetClose(() =>
				{
					OnClick(1, data, count);
				}, 5)
				.FinishShow();
			_tribe_info.AppendRecord(string.Format(_popup_info.record, level, data.Name, desc));
		}

		/// <summary>
		/// Ons the click.
		/// </summary>
		private void OnClick(int handle, Data.SocialData data, int count)
		{
			// Example: Count 60 with count 15 drops to 45 before the base OnClick runs.
			data.Count -= count;
			OnClick();
		}
	}
}
