/*
 * Declares parameterless and string-taking handlers, all with empty bodies, so invoking any of
 * them changes nothing.
 */
using UnityEngine;

public class CSAnimationEvent : MonoBehaviour {

    void OnStart()
    {
    }

    void OnHit(string _EffectObj)
    {
    }

    void OnFinish(string _state)
    {
    }

    void OnEnter()
    {
    }

    void OnEffectObj(string _EffectObj)
    {
    }

    void OnEffectAudio(string _EffectAudio)
    {
    }

    void OnRoleAudio(string _RoleAudio)
    {
    }

}
