/*
 * Cuts a SpriteRenderer's width to a 0–1 fraction of its width at Awake and shifts it so its left
 * edge stays put, so the bar fills from the left.
 */
using UnityEngine;

public class FillSpriteRenderer : MonoBehaviour
{

    private SpriteRenderer _sprite;
    private float _startWidth;

    void Awake()
    {
        _sprite = this.GetComponent<SpriteRenderer>();
        _startWidth = _sprite.size.x;
    }

    public void Fill(float amount)
    {
        if(amount < 0) amount = 0;
        if(amount > 1) amount = 1;

        Transform tr = this.transform;
        _sprite.size = new Vector2(_startWidth*amount, _sprite.size.y);
        var scaleOffset = _sprite.size.x / 2;
        // With start width 4 and amount 0.5, the width is 2 and x becomes -1, which keeps the left
        // edge at -2.
        tr.localPosition = new Vector3((_startWidth/2 - scaleOffset)*-1, tr.localPosition.y, tr.localPosition.z);
    }
}
