/*
 * Gives the object's Renderer a property block whose _Color is the serialized water colour, once
 * in Awake; the block stays readable through the property.
 */
using UnityEngine;

namespace Assets.Scripts.Water
{
    public class WaterPropertyBlockSetter : MonoBehaviour
    {
        [SerializeField] private Color waterColor;

        public MaterialPropertyBlock MaterialPropertyBlock { get; private set; }

        void Awake()
        {
            MaterialPropertyBlock = new MaterialPropertyBlock();
            MaterialPropertyBlock.SetColor("_Color", waterColor);
            GetComponent<Renderer>().SetPropertyBlock(MaterialPropertyBlock);
        }
    }
}
