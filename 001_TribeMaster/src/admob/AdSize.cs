using UnityEngine;

namespace admob {
    public class AdSize {
        //标准广告  A standard ad unit that is 320 pixels wide and 50 pixels tall
        public static readonly AdSize Banner = new AdSize(320, 50);
        
        //IAB 按钮   A medium three-to-one ad unit (300x250)
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        
        public static readonly AdSize WideSkyscraper = new AdSize(120, 600);

        /// <summary>
        /// SmartBanner uses negative values, so Width and Height are not always pixel sizes.
        /// </summary>
        public static readonly AdSize SmartBanner = new AdSize(-1,-2);
        
        private int width;
        private int height;
        
        /// <summary>
        /// Width and height are stored as given, with no range check. Negative values such as
        /// SmartBanner's pass straight through.
        /// </summary>
        public AdSize(int width, int height) {
            this.width = width;
            this.height = height;
        }
        
        public int Width{get{
                return width;
            }
        }
        
        public int Height{get{
                return height;
            }
        }
        
    }
}
