/*
 * Shows a swap offer from a tribe, read from "id": "swap_type" picks the goods or tech configs,
 * and "supply_id" and "obtain_id" name the two items. The popup lists both items, each preceded by
 * the asset name. Agree (handle 1) and refuse (handle 2) both draw a random outcome and, when it
 * is null, end the event through base.OnClick. Agreeing adds the supply_id item to the player's
 * goods or tech before applying the outcome; refusing only applies the outcome. Each then appends
 * the outcome record and opens a notice that closes through the inherited OnClick.
 */
using TribeMaster.Data;
using TribeMaster.Conf;
using UnityEngine.Events;

namespace TribeMaster.Event
{
	public class SocialSwapHandler : SocialEventHandler 
	{
		private NoticeControl _notice_control;

		public SocialSwapHandler (TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control) : base(tribe, control, manager) 
		{
			_notice_control = notice_control;
			_popup_info = ConfManager.Instance.PopupInfos ["SocialSwap"];
		}

		protected override void OnHandle (EventInfo info)
		{
			base.OnHandle (info);

			ConfManager confs = ConfManager.Instance;

			int id = int.Parse (info._args ["id"].ToString ());
			int swap_type = int.Parse (info._args ["swap_type"].ToString ());
			int supply_id = int.Parse (info._args ["supply_id"].ToString ());
			int obtain_id = int.Parse (info._args ["obtain_id"].ToString ());

			SocialData data = _tribe_info.SocialInfo.GetSocial (id);
			// This is looked up before the switch, so swap_type must exist in SocialAssets even
			// when no case handles it.
			SocialAsset asset_conf = confs.SocialAssets [swap_type];

			string level_name = confs.GetTribeLevel (data.Count).name;

			// Only Goods and Tech build a popup; any other type leaves the event with no popup and
			// no record.
			switch ((AssetType)swap_type) {
			case AssetType.Goods :
				GoodsItem supply_goods_conf = confs.GoodsItem1s [supply_id];
				GoodsItem obtain_goods_conf = confs.GoodsItem1s [obtain_id];
				_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, asset_conf.name, supply_goods_conf.name, asset_conf.name, obtain_goods_conf.name)).AddButton (_popup_info.first, () => {
					OnAgreeClick (1, data, swap_type, supply_id, obtain_id);
				}).AddButton (_popup_info.second, () => {
					OnRefuseClick (2, data);
				}).FinishShow ();

				// The record puts the player's tribe name between the two items: level, tribe,
				// asset, supply item, player's name, asset, obtain item.
				_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, asset_conf.name, supply_goods_conf.name, _tribe_info.Name.Value, asset_conf.name, obtain_goods_conf.name), true);		
				break;
			case AssetType.Tech :
				FieldTech supply_tech_conf = confs.FieldTech1s [supply_id];
				FieldTech obtain_tech_conf = confs.FieldTech1s [obtain_id];
				_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, asset_conf.name, supply_tech_conf.name, asset_conf.name, obtain_tech_conf.name)).AddButton (_popup_info.first, () => {
					OnAgreeClick (1, data, swap_type, supply_id, obtain_id);
				}).AddButton (_popup_info.second, () => {
					OnRefuseClick (2, data);
				}).FinishShow ();

				_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, asset_conf.name, supply_tech_conf.name, _tribe_info.Name.Value, asset_conf.name, obtain_tech_conf.name), true);		
				break;
			}
		}

		/// <summary>
		/// The same swap_type that chose the popup's config table decides which table the granted
		/// id belongs to.
		/// </summary>
		private void OnAgreeClick (int handle, SocialData data, int swap_type, int supply_id, int obtain_id)
		{
			SocialBack back_conf = RandomBack (handle);
			if (back_conf == null) {
				base.OnClick ();
				return;
			}

			switch ((AssetType)swap_type) {
			case AssetType.Goods :
				// Goods are granted by id through AddGoods, with no config lookup needed.
				_tribe_info.GoodsInfo.AddGoods (supply_id, 0);
				break;
			case AssetType.Tech :
				FieldTech tech_conf = ConfManager.Instance.FieldTech1s [supply_id];
				// The tech is tagged as SourceType.Swap, and its field is read from the same
				// config row that named it in the popup.
				_tribe_info.TechInfo.AddTech (supply_id, tech_conf.field, SourceType.Swap);
				break;
			default :
				break;
			}

			// The outcome is applied against the tribe only after the item has been granted.
			HandleBack (back_conf, data);

			_tribe_info.AppendRecord (string.Format (back_conf.record1, _tribe_info.Name.Value, data.Name), false);
			_notice_control.Show (OnClick);
			_notice_control.SetContent (string.Format (back_conf.popup, data.Name)).SetClose (OnClick);
		}

		/// <summary>
		/// Same as the end of OnAgreeClick, without granting any item.
		/// </summary>
		private void OnRefuseClick (int handle, SocialData data)
		{
			SocialBack back_conf = RandomBack (handle);
			if (back_conf == null) {
				base.OnClick ();
				return;
			}

			HandleBack (back_conf, data);

			_tribe_info.AppendRecord (string.Format (back_conf.record1, _tribe_info.Name.Value, data.Name), false);
			_notice_control.Show (OnClick);
			_notice_control.SetContent (string.Format (back_conf.popup, data.Name)).SetClose (OnClick);
		}			
	}
}
