/*
 * Shows a two-button prompt: the first button finishes the event at once through OnClick, and the
 * second opens the offer form and hands it OnClick as its callback.
 */
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	public class OfferPromptHandler : CommonHandler
	{
		private OfferControl _offer_control;
		
		public OfferPromptHandler (TribeInfo tribe, PopupControl control, IEventManager manager, OfferControl offer_control) : base(tribe, control, manager)
		{
			_offer_control = offer_control;
			_popup_info = ConfManager.Instance.PopupInfos["OfferPrompt"];
		}

		protected override void OnHandle (EventInfo info)
		{ 
			base.OnHandle(info);
			_popup_control.AddButton(_popup_info.first, OnClick).AddButton(_popup_info.second, OnHoldClick).FinishShow();
		}

		private void OnHoldClick()
		{
			_offer_control.Show(OnClick);
		}
	}
}
