/*
 * Handles another entry breaking an alliance. A one-button popup reports it, and the button draws
 * a response config for handle 1. If none is drawn, the flow ends at the base OnClick. Otherwise
 * the entry is marked as no longer allied, HandleBack applies the config, and a notice is shown;
 * unlike the other handlers, no second record is logged.
 */
using System;
using Data = TribeMaster.Data;
using Conf = TribeMaster.Conf;

namespace TribeMaster.Event
{
	/// <summary>
	/// Social un ally handler.
	/// </summary>
	public class SocialUnAllyHandler : SocialEventHandler
	{
		private NoticeControl _notice_control;

		public SocialUnAllyHandler (Data.TribeInfo tribe, 
		                            PopupControl control, IEventManager manager,
		                            NoticeControl notice_control) :
			base (tribe, control, manager)
		{
			_notice_control = notice_control;
			_popup_info = Conf.ConfManager.Instance.PopupInfos["SocialUnAlly"];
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
					// The two-argument OnClick here overloads the base parameterless OnClick,
					// which it calls when it finishes.
					OnClick(1, data);
				})
				.FinishShow();
			_tribe_info.AppendRecord(string.Format(_popup_info.record, level, data.Name, 
			                        _tribe_info.Name.Value));
		}

		/// <summary>
		/// Ons the click.
		/// </summary>
		private void OnClick(int handle, Data.SocialData data)
		{
			Conf.SocialBack conf = RandomBack(handle);
			if(conf == null)
			{
				OnClick();
				return;
			}
			// SetUnally runs before HandleBack, so HandleBack sees the entry already unallied.
			data.SetUnally();
			HandleBack(conf, data);
			// The notice's show callback and close both return through the base OnClick.
			_notice_control.Show(OnClick);
			_notice_control.SetContent(string.Format(conf.popup, data.Name))
				.SetClose(OnClick, 5);
		}
	}
}
