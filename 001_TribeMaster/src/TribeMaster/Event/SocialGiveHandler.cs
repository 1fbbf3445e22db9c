/*
 * Shows a tribe, read from "id", giving the player an asset; "give_type" chooses goods or tech and
 * "give_id" names the item. The popup has one button, which calls the private OnClick with handle
 * 1. That call draws a random outcome, adds the item to the player's goods or tech and applies the
 * outcome against the tribe. It then opens a notice that is closed through the inherited
 * parameterless OnClick.
 */
using TribeMaster.Data;
using TribeMaster.Conf;
using UnityEngine.Events;

namespace TribeMaster.Event
{
	public class SocialGiveHandler : SocialEventHandler 
	{
		private NoticeControl _notice_control;

		public SocialGiveHandler (TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control) : base(tribe, control, manager) 
		{
			_notice_control = notice_control;
			_popup_info = ConfManager.Instance.PopupInfos ["SocialGive"];
		}

		protected override void OnHandle (EventInfo info)
		{
			base.OnHandle (info);

			ConfManager confs = ConfManager.Instance;

			int id = int.Parse (info._args ["id"].ToString ());
			int give_type = int.Parse (info._args ["give_type"].ToString ());
			int give_id = int.Parse (info._args ["give_id"].ToString ());

			SocialData data = _tribe_info.SocialInfo.GetSocial (id);
			// This is read before the switch, so give_type must be a key of SocialAssets whatever
			// its value.
			SocialAsset asset_conf = confs.SocialAssets [give_type];

			string level_name = confs.GetTribeLevel (data.Count).name;

			// Asset types other than Goods and Tech show no popup and append no record.
			switch ((AssetType)give_type) {
			case AssetType.Goods :
				GoodsItem goods_conf = confs.GoodsItem1s [give_id];
				_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, asset_conf.name, goods_conf.name)).AddButton (_popup_info.first, () => {
					OnClick (1, data, give_type, give_id);
				}).FinishShow ();

				_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, _tribe_info.Name.Value, asset_conf.name, goods_conf.name), true);		
				break;
			case AssetType.Tech :
				FieldTech tech_conf = confs.FieldTech1s [give_id];
				_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, asset_conf.name, tech_conf.name)).AddButton (_popup_info.first, () => {
					OnClick (1, data, give_type, give_id);
				}).FinishShow ();

				_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, _tribe_info.Name.Value, asset_conf.name, tech_conf.name), true);		
				break;
			}
		}

		/// <summary>
		/// Overloads the inherited OnClick by signature; base.OnClick below and the method group
		/// passed to the notice both refer to the parameterless one.
		/// </summary>
		private void OnClick (int handle, SocialData data, int give_type, int give_id)
		{
			SocialBack back_conf = RandomBack (handle);
			// With no outcome drawn, the item is not granted and the event ends at once.
			if (back_conf == null) {
				base.OnClick ();
				return;
			}

			switch ((AssetType)give_type) {
			case AssetType.Goods :
				_tribe_info.GoodsInfo.AddGoods (give_id, 0);
				break;
			case AssetType.Tech :
				FieldTech tech_conf = ConfManager.Instance.FieldTech1s [give_id];
				// The tech's field comes from its config row, and the source is tagged as Give.
				_tribe_info.TechInfo.AddTech (give_id, tech_conf.field, SourceType.Give);
				break;
			default :
				break;
			}

			// The item has already been granted by the time the outcome is applied to the tribe.
			HandleBack (back_conf, data);
			_notice_control.Show (OnClick);
			_notice_control.SetContent (string.Format (back_conf.popup, data.Name)).SetClose (OnClick);
		}
	}
}
