/*
 * Shows a one-button prompt that opens the policy form, passing this handler's OnClick as that
 * form's callback.
 */
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	public class DirectPromptHandler : CommonHandler
	{
		private PolicyControl _policy_control;
		
		public DirectPromptHandler (TribeInfo tribe, PopupControl control, IEventManager manager, PolicyControl policy_control) : base(tribe, control, manager)
		{
			_policy_control = policy_control;
			_popup_info = ConfManager.Instance.PopupInfos["DirectPrompt"];
		}
		
		protected override void OnHandle (EventInfo info)
		{ 
			base.OnHandle(info); 
			_popup_control.AddButton(_popup_info.first, OnSetClick).FinishShow();
		}
		
		private void OnSetClick()
		{
			_policy_control.Show(OnClick);
		}
	}
}
