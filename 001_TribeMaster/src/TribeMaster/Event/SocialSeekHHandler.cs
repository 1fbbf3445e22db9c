/*
 * Handles a request from another entry shown as an agree-or-refuse popup. Both answers run the
 * same steps with different handles: they draw a response config through RandomBack, stop at the
 * base OnClick if none is drawn, and otherwise run HandleBack, log record1 and show the config's
 * notice. Any difference between agree and refuse lives in the config picked for handle 1 or 2.
 */
using System;
using Data = TribeMaster.Data;
using Conf = TribeMaster.Conf;

namespace TribeMaster.Event
{
	/// <summary>
	/// Social seek h handler.
	/// </summary>
	public class SocialSeekHHandler : SocialEventHandler
	{
		/// <summary>
		/// The notice panel that reports the chosen answer's outcome.
		/// </summary>
		private NoticeControl _notice_control;

		public SocialSeekHHandler (Data.TribeInfo tribe, 
		                           PopupControl control, IEventManager manager,
		                           NoticeControl notice_control) :
			base (tribe, control, manager)
		{
			_notice_control = notice_control;
			_popup_info = Conf.ConfManager.Instance.PopupInfos["SocialSeekH"];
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
			// Logged as soon as the popup is shown, whichever button is later pressed.
			_tribe_info.AppendRecord(string.Format(_popup_info.record, level, data.Name,
			                                       _tribe_info.Name.Value));
		}

		/// <summary>
		/// Ons the agree click.
		/// </summary>
		private void OnAgreeClick(int handle, Data.SocialData data)
		{
			Conf.SocialBack conf = RandomBack(handle);
			// No config for this handle means nothing is applied or shown; control returns through
			// the base OnClick.
			if(conf == null)
			{
				OnClick();
				return;
			}
			HandleBack(conf, data);
			_tribe_info.AppendRecord(string.Format(conf.record1, 
			                                       _tribe_info.Name.Value, data.Name), false);
			// Show's callback and the close both end in the base OnClick.
			_notice_control.Show(OnClick);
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
			// This path repeats the agree path with handle 2.
			HandleBack(conf, data);
			_tribe_info.AppendRecord(string.Format(conf.record1, 
			                                       _tribe_info.Name.Value, data.Name), false);
			_notice_control.Show(OnClick);
			_notice_control.SetContent(string.Format(conf.popup, data.Name))
				.SetClose(OnClick, 5);
		}
	}
}
