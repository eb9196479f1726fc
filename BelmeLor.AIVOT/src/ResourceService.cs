/*
 * Keeps one shared set of resource and message lookups, and their culture, in step with its own
 * Culture property; ChangeCulture sets all three together.
 */
using System.Globalization;
using BelmeLor.AIVOT.Properties;

namespace BelmeLor.AIVOT;

public class ResourceService
{
    private static readonly ResourceService _instance = new();
    public static ResourceService Instance => _instance;

    private readonly Resources _resources = new();
    private readonly Messages _messages = new();

    public CultureInfo Culture { get; private set; } = CultureInfo.GetCultureInfo("en-US");


    public ResourceService() { }


    public Resources Resources => _resources;
    public Messages Messages => _messages;


    /// <summary>
    /// A null or empty name selects en-US. An unknown name makes GetCultureInfo throw before any
    /// assignment, so the three cultures never diverge.
    /// </summary>
    public void ChangeCulture(string name)
    {
        CultureInfo culture = CultureInfo.GetCultureInfo("en-US");

        if (!string.IsNullOrEmpty(name))
        {
            culture = CultureInfo.GetCultureInfo(name);
        }

        Resources.Culture = culture;
        Messages.Culture = culture;
        Culture = culture;
    }


}
