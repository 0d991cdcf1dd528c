/*
 * Default march info helper that sets the description and location colors and a text format taking
 * a color in {0} and text in {1}. It also converts a slider offset into a signed position.
 */
using UnityEngine;

namespace Veltelix
{
    public class MarchInfoBaseHelper : IMarchInfoBaseHelper
    {
        #region Constructors
        
        public MarchInfoBaseHelper()
        {
            DescriptionColor = "553615";
            LocationNameColor = "8D0802";
            TextFormat = "[{0}]{1}[-]";
        }

        #endregion
        
        #region Properties
        
        public string DescriptionColor { get; set; }

        public string LocationNameColor { get; set; }

        public string TextFormat { get; set; }
      
        #endregion

        #region IMarchInfoBaseHelper implementation
        
        public int GetProgressSliderPosition(bool leftToRight, float x)
        {
            // Takes the magnitude of x, negates it when leftToRight, then truncates toward zero: x
            // -42.7 gives -42 left to right and 42 otherwise.
            return (int)(Mathf.Abs(x) * (leftToRight ? -1 : 1));
        }
        
        #endregion
    }
}
