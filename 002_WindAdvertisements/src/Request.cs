/*
 * Mutable settings for one rewarded-video request. The two-argument constructor defaults
 * needReward to true, while the parameterless one leaves both strings null and needReward false.
 */
namespace Wind.Advertisements {
    public sealed class Request {
        public string PlacementId { get; set; }
        
        public string UserId { get; set; }
        
        public bool needReward { get; set; }
        
        
        public Request() {
        }

        public Request(string placementId, string userId) {
            PlacementId = placementId;
            UserId = userId;
            needReward = true;
        }

        public Request(string placementId, string userId,bool needReward) {
            PlacementId = placementId;
            UserId = userId;
            this.needReward = needReward;
        }
    }
}
