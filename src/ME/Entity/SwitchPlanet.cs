/*
 * Component holding the PlayerStar that planet bubbles read and act on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ME.Entity
{
    public class SwitchPlanet : MonoBehaviour
    {          
        public PlayerStar _playerStar;   
    }
}
