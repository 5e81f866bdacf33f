/*
 * Registers itself with GameInput while the component is enabled, and unregisters on disable and
 * on destroy. Subclasses override only the handlers they need; any handler left alone returns
 * DefaultInputConsumption.
 */
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Receives the game's input from GameInput while enabled. Listeners are asked from the highest
/// Priority down until one returns true.
/// </summary>
public abstract class InputListener : MonoBehaviour
{
    /// <summary>
    /// Higher values are asked first, and every listener starts at 0.
    /// </summary>
    public virtual int Priority => 0;

    /// <summary>
    /// Overriding this to true makes the listener consume each input it does not handle, so
    /// lower-priority listeners never receive it.
    /// </summary>
    public virtual bool DefaultInputConsumption => false;

    protected virtual void OnEnable()
    {
        GameInput.AddListener(this);
    }

    protected virtual void OnDisable()
    {
        GameInput.RemoveListener(this);
    }

    protected virtual void OnDestroy()
    {
        GameInput.RemoveListener(this);
    }

    public virtual bool OnMoveInput(InputAction.CallbackContext ctx) => DefaultInputConsumption;
    public virtual bool OnHoldBreathInput(InputAction.CallbackContext ctx) => DefaultInputConsumption;
    public virtual bool OnInteractInput(InputAction.CallbackContext ctx) => DefaultInputConsumption;
    public virtual bool OnCancelInput(InputAction.CallbackContext ctx) => DefaultInputConsumption;
    public virtual bool OnUINavigationInput(InputAction.CallbackContext ctx) => DefaultInputConsumption;
    public virtual bool OnSelectInput(InputAction.CallbackContext ctx) => DefaultInputConsumption;
    public virtual bool OnFlashlightInput(InputAction.CallbackContext ctx) => DefaultInputConsumption;
}
