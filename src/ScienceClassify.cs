/// <summary>
/// Science categories, the values of FScience.Classify (ScienceData stores 1 to 4). Constants
/// rather than an enum, since code switches on the int field with them.
/// </summary>
public static class ScienceClassify
{
    public const int Survival = 1;
    public const int Manage = 2;
    public const int Livelihood = 3;
    public const int Technology = 4;
}
