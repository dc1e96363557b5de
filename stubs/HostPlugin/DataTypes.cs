// Stand-in for the host acquisition program's plugin interface: its value types.
namespace Maps.Plugins.DataTypes
{
    /// <summary>
    /// A length in meters.
    /// </summary>
    public struct LengthValue
    {
        public LengthValue(double meters)
        {
            Value = meters;
        }

        public double Value { get; }
    }

    public struct PositionValue
    {
    }

    public struct AngleValue
    {
    }
}
