using Telrolin.Plugins;
using UnityEngine;

/// <summary>
/// Sounds shared by every scene; kept with the controllers.
/// </summary>
public class CommonSounds : SingletonController
{
    public static CommonSounds Instance { get; private set; }

    private AudioSource clickSource;

    public override void PersonalAwake()
    {
        Instance = this;
        clickSource = GetComponent<AudioSource>();
    }

    public void PlayClickSound()
    {
        clickSource.Play();
    }
}
