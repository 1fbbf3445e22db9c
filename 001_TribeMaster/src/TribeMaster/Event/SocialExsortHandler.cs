/*
 * Shows a popup in which a tribe, read from "id", asks for an asset. "export_type" picks between
 * the goods and tech configs, and "export_id" names the item. Agree (handle 1) and refuse (handle
 * 2) both draw a random outcome, apply it through HandleBack against the tribe and append the
 * outcome record. Each then opens a notice that closes through the inherited OnClick. Neither path
 * changes the player's goods or tech here; only the drawn outcome takes effect.
 */
using TribeMaster.Data;
using TribeMaster.Conf;
using UnityEngine.Events;

namespace TribeMaster.Event
{
	public class SocialExsortHandler : SocialEventHandler 
	{
		private NoticeControl _notice_control;

		public SocialExsortHandler (TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control) : base(tribe, control, manager) 
		{
			_notice_control = notice_control;
			_popup_info = ConfManager.Instance.PopupInfos ["SocialExsort"];
		}

		protected override void OnHandle (EventInfo info)
		{
			base.OnHandle (info);

			ConfManager confs = ConfManager.Instance;

			int id = int.Parse (info._args ["id"].ToString ());
			int export_type = int.Parse (info._args ["export_type"].ToString ());
			int export_id = int.Parse (info._args ["export_id"].ToString ());

			SocialData data = _tribe_info.SocialInfo.GetSocial (id);
			// This is looked up before the switch, so export_type must be a key of SocialAssets
			// even for types the switch ignores.
			SocialAsset asset_conf = confs.SocialAssets [export_type];

			string level_name = confs.GetTribeLevel (data.Count).name;

			// Any type other than Goods or Tech falls through with no popup and no record, after
			// base.OnHandle has already run.
			switch ((AssetType)export_type) {
			case AssetType.Goods :
				GoodsItem goods_conf = confs.GoodsItem1s [export_id];
				_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, asset_conf.name, goods_conf.name)).AddButton (_popup_info.first, () => {
					OnAgreeClick (1, data, export_type, export_id);
				}).AddButton (_popup_info.second, () => {
					OnRefuseClick (2, data);
				}).FinishShow ();

				// Record arguments are level, tribe name, player's tribe name, asset name and item
				// name; the content template gets no player name.
				_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, _tribe_info.Name.Value, asset_conf.name, goods_conf.name), true);		
				break;
			case AssetType.Tech :
				FieldTech tech_conf = confs.FieldTech1s [export_id];
				_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, asset_conf.name, tech_conf.name)).AddButton (_popup_info.first, () => {
					OnAgreeClick (1, data, export_type, export_id);
				}).AddButton (_popup_info.second, () => {
					OnRefuseClick (2, data);
				}).FinishShow ();

				_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, _tribe_info.Name.Value, asset_conf.name, tech_conf.name), true);		
				break;
			}
		}

		private void OnAgreeClick (int handle, SocialData data, int export_type, int export_id)
		{
			// A null outcome ends the event through base.OnClick with nothing applied.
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

		/// <summary>
		/// Identical to OnAgreeClick apart from the handle passed to RandomBack.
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
