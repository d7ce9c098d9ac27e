/*
 * Scrolls the main texture offset of one renderer's material on a timed coroutine and adds a fresh
 * random jitter at each step; enabling the component starts the loop and disabling it stops the
 * loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UV : MonoBehaviour
{
    [SerializeField]
    private Renderer renderModel;
    [SerializeField]
    private Vector2 uvRand = new Vector2(0f,1f); 
    [SerializeField]
    private float frameDelay = 0.32f;
    [SerializeField]
    private Vector2 smoothScroll = new Vector2(0.5f,0f);
    private Material material;
    private Coroutine scrollCoroutine;
    private float scrollX = 0f;
    private float scrollY = 0f;
    void Start()
    {
        
    }
    void OnEnable() {
        material = renderModel.material;
        scrollCoroutine = StartCoroutine(ScrollTexture());
    }
    void OnDisable() {
        if (scrollCoroutine != null) {
            StopCoroutine(scrollCoroutine);
            scrollCoroutine = null; 
        }
    }
    private IEnumerator ScrollTexture() {
        while(true) {
            // Each step adds speed times the last frame's deltaTime, not frameDelay.
            scrollX += smoothScroll.x * Time.deltaTime;
            scrollY += smoothScroll.y * Time.deltaTime;
            // Wraps the scroll, so 0.905 becomes 0.005.
            scrollX %=  0.9f;
            scrollY %=  0.8f;
            // The jitter is not accumulated; the default (0,1) shifts Y by 0.1 to 0.9 at each
            // step.
            Vector2 rand = uvRand * Random.Range(0.1f,0.9f);
            material.mainTextureOffset =  new Vector2(scrollX, scrollY) + rand; 
            yield return new WaitForSeconds(frameDelay);
        }
    }

    void Update() {}
}
