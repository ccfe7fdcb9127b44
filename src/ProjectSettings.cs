using UnityEngine;

/// <summary>
/// Build-wide settings, set on the component.
/// </summary>
public class ProjectSettings : GlobalSingletonBehaviour<ProjectSettings>
{
    /// <summary>
    /// The copyright line of the menu and settings panel.
    /// </summary>
    public string copyright;

    /// <summary>
    /// Enables CheatManager's keys.
    /// </summary>
    public bool isCheatEnabled;

    /// <summary>
    /// The collector's edition: the extras button and the "logo_ce" logo.
    /// </summary>
    public bool isLORVOZA_Collector;

    /// <summary>
    /// Enables achievements and the trophy button.
    /// </summary>
    public bool isTrophiesEnabled;
}
