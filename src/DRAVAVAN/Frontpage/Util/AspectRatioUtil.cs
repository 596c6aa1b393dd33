/*
 * Screen-shape helpers: the short-to-long side ratio of the screen, and a UI scale that grows
 * linearly with the height-to-width ratio.
 */
using UnityEngine;

namespace DRAVAVAN.Frontpage.Util
{
	public static class AspectRatioUtil
    {
        private const float ASPECT_RATIO_MAX = 1.8f;
        private const float ASPECT_RATIO_MIN = 1.25f;

        private const float SCALE_MAX = 1f;
        private const float SCALE_MIN = 0.695f;

        public static float GetAspectRatio()
        {
            float width = Screen.width;
            float height = Screen.height;
            var aspectRatio = height / width;
            // Always short side over long side, so 1080x1920 and 1920x1080 both give 0.5625.
            var baseAspectRatio = aspectRatio > 1f ? width / height : aspectRatio;
            return baseAspectRatio;
        }

        public static float GetScale()
        {
            float scale = 1f;
            float width = Screen.width;
            float height = Screen.height;
            // Maps height/width from 1.25..1.8 onto 0.695..1 with no clamping. For example,
            // 1080x1920 gives (1.778-1.25)/0.55 ≈ 0.96 and a scale of ≈ 0.988; ratios outside the
            // range extrapolate past those ends.
            float percentage = ((height / width) - ASPECT_RATIO_MIN) / (ASPECT_RATIO_MAX - ASPECT_RATIO_MIN);
            scale = SCALE_MIN + (percentage * (SCALE_MAX - SCALE_MIN));
            return scale;
        }

        public static Vector3 GetFullScale() {
            float scale = GetScale();
            return new Vector3(scale, scale, scale);
        }
    }
}
