/*
 * Handles an ally offer from another tribe entry. A two-button popup offers agree (handle 1) or
 * refuse (handle 2), and each handle picks a response config through RandomBack. Agreeing marks
 * the entry as ally and refusing does not. Both then run HandleBack, log record1 and show a notice
 * whose show callback and close both lead to the base OnClick.
 */
using System;
using Data = TribeMaster.Data;
using Conf = TribeMaster.Conf;

namespace TribeMaster.Event
{
	/// <summary>
	/// Social ally handler.
	/// </summary>
	public class SocialAllyHandler : SocialEventHandler
	{
		/// <summary>
		/// The notice panel that shows the result after a button is chosen.
		/// </summary>
		private NoticeControl _notice_control;

		public SocialAllyHandler (Data.TribeInfo tribe, 
		                          PopupControl control, IEventManager manager,
		                          NoticeControl notice_control) :
			base (tribe, control, manager)
		{
			_notice_control = notice_control;
			_popup_info = Conf.ConfManager.Instance.PopupInfos["SocialAlly"];
		}

		protected override void OnHandle (EventInfo info)
		{
			base.OnHandle (info);
			int id = int.Parse(info._args["id"].ToString());
			Data.SocialData data = _tribe_info.SocialInfo.GetSocial(id);
			string level = Conf.ConfManager.Instance.GetTribeLevel(data.Count).name;
			_popup_control.SetContent(string.Format(_popup_info.content, level, data.Name))
				.AddButton(_popup_info.first, () =>
				{
					OnAgreeClick(1, data);
				})
				.AddButton(_popup_info.second, () =>
				{
					OnRefuseClick(2, data);
				})
				.FinishShow();
			// This record is written when the popup opens, before the player has chosen.
			_tribe_info.AppendRecord(string.Format(_popup_info.record, level, data.Name, 
			                                       _tribe_info.Name.Value));
		}

		/// <summary>
		/// Ons the agree click.
		/// </summary>
		private void OnAgreeClick(int handle, Data.SocialData data)
		{
			Conf.SocialBack conf = RandomBack(handle);
			// If no response config is drawn for this handle, the flow ends at once: nothing is
			// applied, logged or shown.
			if(conf == null)
			{
				OnClick();
				return;
			}
			// SetAlly runs before HandleBack, so HandleBack receives the entry already marked as
			// ally.
			data.SetAlly();
			HandleBack(conf, data);
			_tribe_info.AppendRecord(string.Format(conf.record1, 
			                                       _tribe_info.Name.Value, data.Name), false);
			_notice_control.Show(OnClick);
			// The notice text formats only the entry name into the config's popup template.
			_notice_control.SetContent(string.Format(conf.popup, data.Name))
				.SetClose(OnClick, 5);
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
			// This path matches the agree path except that it skips SetAlly, so the relation stays
			// as it was.
			HandleBack(conf, data);
			_tribe_info.AppendRecord(string.Format(conf.record1, 
			                                       _tribe_info.Name.Value, data.Name), false);
			_notice_control.Show(OnClick);
			_notice_control.SetContent(string.Format(conf.popup, data.Name))
				.SetClose(OnClick, 5);
		}
	}
}
