/*
 * Announces that a beast has left. It looks up the beast item from the event's id argument and
 * then its kind, shows a one-button popup naming both that finishes the event through OnClick, and
 * appends the matching record.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	public class BeastLeaveHandler : CommonHandler
	{
		public BeastLeaveHandler (TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
		{ 
			_popup_info = ConfManager.Instance.PopupInfos["BeastLeave"];
		}
		
		protected override void OnHandle (EventInfo info)
		{ 
			base.OnHandle (info); 
			int beast_item_id = int.Parse(info._args ["id"].ToString());
			BeastItem item_conf = ConfManager.Instance.BeastItem1s[beast_item_id];
			BeastKind kind_conf = ConfManager.Instance.BeastKinds[item_conf.kind];
			_popup_control.SetContent (string.Format(_popup_info.content, kind_conf.name, item_conf.name)).AddButton(_popup_info.first, delegate {
				OnClick();
			}).FinishShow();
			_tribe_info.AppendRecord(string.Format(_popup_info.record, kind_conf.name, item_conf.name, _tribe_info.Name.Value), true);
		}
	}
}
