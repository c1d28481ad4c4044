using System.Runtime.CompilerServices;
using UnityEngine;

public class DynamicObjectVisualStateHandler : MonoBehaviour
{
    [System.Serializable]
    public class VisualState
    {
        public string Key;
        public GameObject GameObject;
    }

    public VisualState[] VisualStates;

    private bool needsInitialization = true;
    private VisualState defaultState;

    private void OnEnable()
    {
        needsInitialization = true;
    }

    private void Start()
    {
        // Requires at least one entry; an empty array throws here.
        defaultState = VisualStates[0];
    }

    private void Update()
    {
        // Runs on the first Update after each enable, which comes after Start has set
        // defaultState, so the property is re-read whenever the component is re-enabled.
        if (needsInitialization)
        {
            Initialize();
        }
    }

    private void NotifyObjectPropertyChanged(object[] args)
    {
        if ((string)args[0] == "VisualState")
        {
            string stateKey = (string)args[1];
            ChangeState(stateKey);
        }
    }

    /// <summary>
    /// Initializes visual state by fetching the 'VisualState' property from the attached DynamicObject.
    /// </summary>
    private void Initialize()
    {
        DynamicObject component;
        if (TryGetComponent(out component))
        {
            string objectProperty = component.GetObjectProperty<string>("VisualState");
            ChangeState(objectProperty);
        }
        // Cleared even without a DynamicObject, so a missing component is not retried.
        needsInitialization = false;
    }

    /// <summary>
    /// Changes the visual state of the object based on the provided key.
    /// The first state is used by default; otherwise, the specified state is activated.
    /// </summary>
    /// <param name="stateKey">The state key to switch to.</param>
    private void ChangeState(string stateKey)
    {
        if (!string.IsNullOrEmpty(stateKey))
        {
            bool foundState = false;
            for (int i = 0; i < VisualStates.Length; i++)
            {
                VisualState vs = VisualStates[i];
                // Duplicate keys activate every matching variant.
                if (stateKey == vs.Key)
                {
                    foundState = true;
                    vs.GameObject.SetActive(true);
                }
                else
                {
                    vs.GameObject.SetActive(false);
                }
            }
            if (foundState)
                return;
        }
        // Default state
        for (int i = 0; i < VisualStates.Length; i++)
            VisualStates[i].GameObject.SetActive(VisualStates[i] == defaultState);
        defaultState.GameObject.SetActive(true);
    }
}
