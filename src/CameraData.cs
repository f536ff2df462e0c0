/*
 * Plain holder for five float camera settings; its only constructor assigns all five, so every
 * field initializer is always overwritten.
 */
using UnityEngine;

public class CameraData
{
    public float distance = 4.98f;
    public float mX = 180;
    public float mY = 15;
    public float mHeight = 2;
    public float damping = 5;

    public CameraData(float distance, float mX, float mY, float mHeight, float damping)
    {
        this.distance = distance;
        this.mX = mX;
        this.mY = mY;
        this.mHeight = mHeight;
        this.damping = damping;
    }
}
