/// <summary>
/// Holds a WorldGenConfig and a World together so they can be passed as one value.
/// </summary>
public struct WorldConfigPair
{
    public WorldGenConfig config;
    public World world;
}
