using Microsoft.Xna.Framework;
using UnityEngine.SceneManagement;
using FarseerPhysics.Dynamics;
using UnityEngine;

/// <summary>
/// Base for the managers: Init wires references, Start begins work, Stop halts it. The defaults do
/// nothing.
/// </summary>
public class Manager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public virtual void InitManager()
    {
        
    }
    public virtual void StartManager()
    {

    }
    public virtual void StopManager()
    {

    }
    public virtual void DestroyMnager()
    {

    }
}
