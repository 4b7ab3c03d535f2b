/*
 * Scrolls the main texture offset of this object's renderer material over time while the renderer
 * is on screen. Start finds the renderer, may randomize the starting phase and spread each scroll
 * speed around its set value, and then records the material's own offset. Update adds a wrapped,
 * time-driven offset to that recorded offset on every visible frame.
 */
using UnityEngine;


namespace Framework
{
    [AddComponentMenu("PelvoTia Component/ScrollMaterialUV_ForArtist")]
    public class ScrollMaterialUV_ForArtist : MonoBehaviour
    {   

        public float scrollSpeed_X; 
        public float scrollSpeed_Y = 0.5f;
        public float Random_X;
        public float Random_Y;
        /// <summary>
        /// Starting phase added before wrapping; it stays 0 unless isOffsetXRandom is set, in which
        /// case Start picks a value in [0,1].
        /// </summary>
        float originX;
        public bool isOffsetXRandom;
        float originY;
        public bool isOffsetYRandom;
        private bool _isVisible = true;
        private Renderer _renderer;
        //初始值
        private Vector2 _originVec;
        void OnBecameVisible()
        {
            _isVisible = true;
        }
        void OnBecameInvisible()
        {
            _isVisible = false;
        }

        void Start()
        {
            _renderer = GetComponent<Renderer>();
            if (_renderer == null)
            {
                // Without a Renderer the component disables itself, so Update never runs against a
                // null _renderer.
                enabled = false;
                return;
            }
            if(isOffsetXRandom)
            {
                originX = Random.value;
            }

            if(isOffsetYRandom)
            {
                originY = Random.value;
            }
            if (Random_X!=0)
            {
                // The speed is redrawn from a window of width Random_X centred on the set speed.
                // For example, speed 2 with Random_X 1 gives a value from 1.5 to 2.5.
                scrollSpeed_X = Random.Range(scrollSpeed_X- Random_X/2, scrollSpeed_X + Random_X/2);
            }

            if (Random_Y != 0)
            {
                scrollSpeed_Y = Random.Range(scrollSpeed_Y - Random_Y /2, scrollSpeed_Y + Random_Y/2);
            }
            // Reading .material gives this renderer its own material instance, so objects sharing
            // the material are not scrolled. The offset read here is added after the modulo in
            // Update.
            _originVec = _renderer.material.mainTextureOffset;
        }

        void Update()
        {
            // The offset comes from Time.time rather than an accumulated value, so skipping
            // offscreen frames does not change where the scroll is when the object reappears.
            if (!_isVisible)
            {
                return;
            }

           float offsetx = (Time.time * scrollSpeed_X);
            float offsety = (Time.time * scrollSpeed_Y);
            // The % 1 keeps the scrolled part below 1 in size. For example, originX 0.2, speed 0.5
            // and time 3.1 give (0.2 + 1.55) % 1 = 0.75, which is then added to _originVec.x.
            _renderer.material.mainTextureOffset = new Vector2((originX + offsetx)%1, (originY + offsety)%1)+ _originVec;
        }
    }
}
