/*
 * Holds one digit that direction input steps up or down, shows it in a TextMesh and notifies a
 * listener after each change.
 */
using BombGame;
using UnityEngine;

// A single digit spinner. Pressing up or down will increment or decrement the value, wrapping around between 0 and 9.
public class LockSpinner : InteractiveObject
{
    public TextMesh Text;

    public VoidDelegate OnValueChanged;

    public int Value { get; protected set; }

    protected void Awake()
    {
        Value = 0;
        UpdateText();
    }

    public override bool HandleDirection(Direction direction)
    {
        // The base handler runs for every direction; other directions leave Value alone and raise
        // no event.
        base.HandleDirection(direction);

        var valueChanged = false;

        switch (direction)
        {
            case Direction.Up:
                Value++;
                if (Value > 9)
                {
                    // Example: 9 steps up to 10, and subtracting 10 gives 0.
                    Value -= 10;
                }
                valueChanged = true;
                break;
            case Direction.Down:
                Value--;
                if (Value < 0)
                {
                    // Example: 0 steps down to -1, and adding 10 gives 9.
                    Value += 10;
                }
                valueChanged = true;
                break;
        }

        // The text is rewritten even when the value did not change.
        UpdateText();

        if (valueChanged && OnValueChanged != null)
        {
            OnValueChanged();
        }
        return false;
    }

    protected void UpdateText()
    {
        Text.text = Value.ToString();
    }
}
