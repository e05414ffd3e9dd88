/*
 * Exposes the material property block held by its serialized WaterPropertyBlockSetter component.
 */
using UnityEngine;

namespace Assets.Scripts.Water
{
    public class WaterArea : MonoBehaviour
    {
        [SerializeField] private WaterPropertyBlockSetter waterProperties;

        public MaterialPropertyBlock WaterPropertyBlock => waterProperties.MaterialPropertyBlock;
    }
}
