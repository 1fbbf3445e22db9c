/*
 * Result handed to the ad-closed callback. IsCompletedView is filled from the SDK's isComplete
 * flag, and ToString renders it JSON-like.
 */
namespace Wind.Advertisements {
    public sealed class RewardInfo {
        public bool IsCompletedView { get; set; }

        public RewardInfo() {
        }

        public RewardInfo(bool isCompletedView) {
            this.IsCompletedView = isCompletedView;
        }

        public override string ToString() {
            return "{\"isCompletedView\":" + IsCompletedView + "}";
        }
    }
}
