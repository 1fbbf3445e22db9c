/*
 * Shows a one-button prompt whose button opens the allocation form with its close control hidden,
 * passing this handler's OnClick as the form's callback.
 */
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	public class AllocPromptHandler : CommonHandler
	{
		private AllocControl _alloc_control;
		
		public AllocPromptHandler (TribeInfo tribe, PopupControl control, IEventManager manager, AllocControl alloc_control) : base(tribe, control, manager)
		{
			_alloc_control = alloc_control;
			_popup_info = ConfManager.Instance.PopupInfos["AllocPrompt"];
		}

		protected override void OnHandle (EventInfo info)
		{ 
			base.OnHandle(info);
			_popup_control.AddButton(_popup_info.first, delegate {
				_alloc_control.Show(OnClick);
				_alloc_control.HideClose();
			}).FinishShow();
		}
	}
}
