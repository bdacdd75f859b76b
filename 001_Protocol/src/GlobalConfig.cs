/// <summary>
/// Client settings; Graphics holds a resolution level, High by default, and maps it to a scale.
/// </summary>
public class GlobalConfig
{
    public class GraphicsConfig
    {
        public enum Resolutions { Low, Medium, High }

        public Resolutions Resolution { get; set; } = Resolutions.High;

        /// <summary>
        /// Low gives 0.5, Medium 0.75, and High 1.
        /// </summary>
        public float GetResolutionRatio()
        {
            switch (Resolution)
            {
                case Resolutions.Low: return 0.5f;
                case Resolutions.Medium: return 0.75f;
                default: return 1f;
            }
        }
    }

    public GraphicsConfig Graphics { get; } = new GraphicsConfig();
}
