/*
 * Handles a request from another entry for a goods item named by the event's goods_id. The entry
 * name and goods name fill the popup and the record, with no level shown. Agree and refuse both
 * draw a response config for their handle, stop at the base OnClick if none is drawn, and
 * otherwise run HandleBack, log record1 and show a notice that leads back to the base OnClick.
 */
using Data = TribeMaster.Data;
using Conf = TribeMaster.Conf;

namespace TribeMaster.Event
{
	/// <summary>
	/// Social seek m handler.
	/// </summary>
	public class SocialSeekMHandler : SocialEventHandler
	{
		private NoticeControl _notice_control;

		public SocialSeekMHandler (Data.TribeInfo tribe, 
		                           PopupControl control, IEventManager manager,
		                           NoticeControl notice_control) :
			base (tribe, control, manager)
		{
			_notice_control = notice_control;
			_popup_info = Conf.ConfManager.Instance.PopupInfos["SocialSeekM"];
		}

		protected override void OnHandle (EventInfo info)
		{
			base.OnHandle (info);
			int id = int.Parse(info._args["id"].ToString());
			int goods_id = int.Parse(info._args["goods_id"].ToString());
			Data.SocialData data = _tribe_info.SocialInfo.GetSocial(id);
			// The goods entry comes from GoodsItem1s by the parsed goods_id; only its name is used
			// here.
			Conf.GoodsItem conf = Conf.ConfManager.Instance.GoodsItem1s[goods_id];
			_popup_control.SetContent(string.Format(_popup_info.content, data.Name, conf.name))
				.AddButton(_popup_info.first, () =>
				{
					OnAgreeClick(1, data, conf);
				})
				.AddButton(_popup_info.second, () =>
				{
					OnRefuseClick(2, data);
				})
				.FinishShow();
			// The record's format arguments are entry name, own tribe name and goods name, in a
			// different order from most other social handlers.
			_tribe_info.AppendRecord(string.Format(_popup_info.record, data.Name, 
			                                       _tribe_info.Name.Value, conf.name));
		}

		/// <summary>
		/// Ons the agree click.
		/// </summary>
		private void OnAgreeClick(int handle, Data.SocialData data, Conf.GoodsItem conf)
		{
			Conf.SocialBack back = RandomBack(handle);
			// Without a config for handle 1, the flow ends with the base OnClick and logs nothing.
			if(back == null)
			{
				OnClick();
				return;
			}
			HandleBack(back, data);
			_tribe_info.AppendRecord(string.Format(back.record1, 
			                                       _tribe_info.Name.Value, data.Name), false);
			_notice_control.Show(OnClick);
			_notice_control.SetContent(string.Format(back.popup, data.Name))
				.SetClose(OnClick, 5);
		}

		/// <summary>
		/// Ons the refuse click.
		/// </summary>
		private void OnRefuseClick(int handle, Data.SocialData data)
		{
			// Handle 2 draws from the refuse configs; the rest matches the agree path.
			Conf.SocialBack conf = RandomBack(handle);
			if(conf == null)
			{
				OnClick();
				return;
			}
			HandleBack(conf, data);
			_tribe_info.AppendRecord(string.Format(conf.record1, 
			                                       _tribe_info.Name.Value, data.Name), false);
			_notice_control.Show(OnClick);
			_notice_control.SetContent(string.Format(conf.popup, data.Name))
				.SetClose(OnClick, 5);
		}
	}
}
