/*
 * Immutable code and message pair passed to failure callbacks, which ToString renders in JSON-like
 * form.
 */
namespace Wind.Advertisements {
	public sealed class Error {
		public int Code {
			get;
		}

		public string Message {
			get;
		}

		public Error(int code, string message) {
			this.Code = code;
			this.Message = message;
		}

		public override string ToString() {
			return "{\"code\":" + Code + ",\"message\":" + Message + "}";
		}
	}
}
