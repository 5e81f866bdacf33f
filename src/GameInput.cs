/*
 * On Awake it builds seven named actions from keyboard and mouse paths and gives each one
 * dispatcher for started, performed and canceled callbacks. The listener list is static and shared
 * by every GameInput, so listeners stay registered across scenes until removed. Only the first
 * instance becomes Instance; later ones destroy their own object before binding anything. The
 * actions are enabled and disabled along with the component, and GetBindingDisplayName reads them
 * to produce key names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Owns the game's actions and hands each callback to the enabled listeners from the highest
/// Priority down until one consumes it.
/// </summary>
public class GameInput : MonoBehaviour
{
    public static GameInput Instance { get; private set; }

    private static readonly List<InputListener> listeners = new List<InputListener>();

    private readonly Dictionary<string, InputAction> actions = new Dictionary<string, InputAction>();

    public static void AddListener(InputListener listener)
    {
        // Duplicate adds are ignored, so a listener gets each callback at most once.
        if (!listeners.Contains(listener))
        {
            listeners.Add(listener);
        }
    }

    public static void RemoveListener(InputListener listener)
    {
        listeners.Remove(listener);
    }

    private void Awake()
    {
        // A duplicate returns before Bind, so its action dictionary stays empty and its OnEnable
        // enables nothing.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;

        Bind(Directions(new InputAction("Move")), (l, ctx) => l.OnMoveInput(ctx));
        Bind(Directions(new InputAction("UINavigation")), (l, ctx) => l.OnUINavigationInput(ctx));
        Bind(Keys(new InputAction("Select"), "<Keyboard>/enter"), (l, ctx) => l.OnSelectInput(ctx));
        Bind(Keys(new InputAction("Interact"), "<Keyboard>/e"), (l, ctx) => l.OnInteractInput(ctx));
        Bind(Keys(new InputAction("HoldBreath"), "<Keyboard>/space"), (l, ctx) => l.OnHoldBreathInput(ctx));
        Bind(Keys(new InputAction("Cancel"), "<Keyboard>/escape", "<Mouse>/rightButton"), (l, ctx) => l.OnCancelInput(ctx));
        Bind(Keys(new InputAction("Flashlight"), "<Keyboard>/f"), (l, ctx) => l.OnFlashlightInput(ctx));
    }

    private static InputAction Directions(InputAction action)
    {
        // Arrow keys and WASD feed one composite, so W and the up arrow both give (0, 1).
        action.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/upArrow").With("Down", "<Keyboard>/downArrow")
            .With("Left", "<Keyboard>/leftArrow").With("Right", "<Keyboard>/rightArrow")
            .With("Up", "<Keyboard>/w").With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a").With("Right", "<Keyboard>/d");
        return action;
    }

    private static InputAction Keys(InputAction action, params string[] paths)
    {
        foreach (var path in paths)
        {
            action.AddBinding(path);
        }
        return action;
    }

    private void Bind(InputAction action, Func<InputListener, InputAction.CallbackContext, bool> handler)
    {
        Action<InputAction.CallbackContext> dispatch = ctx =>
        {
            // ToList snapshots the order, so a handler that adds or removes listeners does not
            // disturb the loop. Destroyed and disabled listeners are skipped, and equal priorities
            // keep their order of adding because OrderByDescending is stable.
            foreach (var listener in listeners.Where(l => l && l.isActiveAndEnabled).OrderByDescending(l => l.Priority).ToList())
            {
                // A true return consumes the callback, and lower-priority listeners never see it.
                if (handler(listener, ctx))
                {
                    break;
                }
            }
        };
        action.started += dispatch;
        action.performed += dispatch;
        action.canceled += dispatch;
        actions[action.name] = action;
    }

    private void OnEnable()
    {
        foreach (var action in actions.Values)
        {
            action.Enable();
        }
    }

    private void OnDisable()
    {
        foreach (var action in actions.Values)
        {
            action.Disable();
        }
    }

    private void OnDestroy()
    {
        // A destroyed duplicate leaves Instance pointing at the surviving object.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// The key bound first to the named action, as a player reads it (for example "E"), or null.
    /// </summary>
    public static string GetBindingDisplayName(string actionName)
    {
        // Returns null when there is no GameInput or no action by that name.
        if (!Instance || !Instance.actions.TryGetValue(actionName, out var action))
        {
            return null;
        }
        // "<Keyboard>/e" gives "e" and then "E". For Cancel only the first binding counts, so it
        // gives "Escape", not the mouse button.
        string control = action.bindings[0].path.Split('/')[1];
        return char.ToUpperInvariant(control[0]) + control.Substring(1);
    }
}
