/*
 * Contract for animation events that report whether they are valid and expose their GameObject.
 */
using UnityEngine;
namespace CinemaDirector.Extends
{
    public interface IValidableAnimationEvent
    {               
        bool IsValid();        
        GameObject GetGameObject();
    }
}
