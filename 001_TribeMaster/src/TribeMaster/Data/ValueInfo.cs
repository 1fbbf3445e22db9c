using UnityEngine;

namespace TribeMaster.Data
{
	/// <summary>
	/// ケースバイケースでは必要になりそうなものを定義.
	/// </summary>
	public class ValueInfo<T> {
		protected T _value;

		public ChangeEvent<T> OnValueChange;

		public ValueInfo(T value){
			_value = value;
		}

		/// <summary>
		/// Value.
		/// </summary>
		public virtual T Value{
			get{
				return _value;
			}
			set{
				// Unlike Update, this setter never raises OnValueChange.
				_value = value;
			}
		}

		/// <summary>
		/// Dos the change event.
		/// </summary>
		/// <param name="change_event">Change event.</param>
		/// <param name="old">Old.</param>
		/// <param name="now">Now.</param>
		protected void DoChangeEvent(ChangeEvent<T> change_event, T old, T now){
			if(change_event != null){
				change_event (old, now);
			}
		}

		/// <summary>
		/// Update the specified value.
		/// </summary>
		/// <param name="value">Value.</param>
		public virtual void Update(T value){
			// object.Equals accepts null on either side; an equal value raises nothing.
			if(!object.Equals(_value, value)){
				T old = _value;
				// Stored first so listeners reading Value already see the new value.
				_value = value;

				DoChangeEvent(OnValueChange, old, _value);
			}
		}
	}
}
