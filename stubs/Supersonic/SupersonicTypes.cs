// Stand-in for the Supersonic ad SDK: the error and placement values its events carry.
public class SupersonicError
{
    private readonly int code;
    private readonly string description;

    public SupersonicError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}

public class SupersonicPlacement
{
    private readonly string placementName;

    public SupersonicPlacement(string placementName)
    {
        this.placementName = placementName;
    }

    public string getPlacementName()
    {
        return placementName;
    }
}
