// Stand-in for the vision library, which cannot be had: the two classes whose assemblies
// VisionRecipeSourceFragment.GetEnumValueName searches, and the enums that it names.
namespace NationalInstruments.Vision
{
    public class VisionImage
    {
    }

    public enum ImageType
    {
        Grayscale8,
        Grayscale16,
        FloatingPoint,
        Color
    }
}

namespace NationalInstruments.Vision.Analysis
{
    public class MatchPatternOptions
    {
    }

    public enum MeasurementType
    {
        Area,
        Perimeter,
        CenterX,
        CenterY
    }
}
