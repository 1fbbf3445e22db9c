/*
 * Handles the alien social event. It reads an entry id, a count and a text from the event
 * arguments, shows a one-button popup with that entry's level and name, and logs a record. The
 * button and the popup's close both cut the entry's Count by that count and then call the base
 * OnClick.
 */
using System;
using Data = TribeMaster.Data;
using Conf = TribeMaster.Conf;

namespace TribeMaster.Event
{
	/// <summary>
	/// Social alien handler.
	/// </summary>
	public class SocialAlienHandler : SocialEventHandler
	{
		public SocialAlienHandler (Data.TribeInfo tribe, 
		                           PopupControl control, IEventManager manager) :
			base (tribe, control, manager)
		{
			_popup_info = Conf.ConfManager.Instance.PopupInfos["SocialAlien"];
		}

		protected override void OnHandle (EventInfo info)
		{
			base.OnHandle (info);
			int id = int.Parse(info._args["id"].ToString());
			int count = int.Parse(info._args["count"].ToString());
			string desc = info._args["desc"].ToString();
			Data.SocialData data = _tribe_info.SocialInfo.GetSocial(id);
			// The level name comes from Count before any loss, so the popup shows the entry's size
			// class as it was.
			string level = Conf.ConfManager.Instance.GetTribeLevel(data.Count).name;
			_popup_control.SetContent(string.Format(_popup_info.content, level, 
			                                        data.Name, desc))
				.AddButton(_popup_info.first, () =>
				{
					OnClick(1, data, count);
				})
				.SetClose(()=>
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
			// Example: Count 120 and an event count of 30 leave Count at 90; the base OnClick then
			// runs.
			data.Count -= count;
			OnClick();
		}
	}
}
