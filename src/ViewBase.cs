/*
 * Base for views: UIManager calls Init and OnRegister on show, and OnUnRegister and Exit on close.
 */
using UnityEngine;

public abstract class ViewBase
{
    protected ViewBase() {}

    public virtual void Init() {  }
    public virtual void OnRegister() {}
    public virtual void OnUnRegister() {}
    public virtual void BackToMe() { }
    public virtual void Exit() {}
}
