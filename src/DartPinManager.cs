/*
 * Hands out darts. Ordinary pins rotate through a queue, and a lucky pin of the type
 * DartGameSystem asks for is returned when it decides to make one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DartPinManager : MonoBehaviour
{
    public DartPinLucky[] luckyDartPins;

    private Queue<DartPin> m_qDartPins = new Queue<DartPin>();

    #region MonoBehaviour

    private void Awake()
    {
        // Each active DartPin found in the children, subclasses included, starts hidden and joins
        // the queue.
        DartPin[] pins = GetComponentsInChildren<DartPin>();

        foreach (DartPin pin in pins)
        {
            pin.SetActive(false);
            m_qDartPins.Enqueue(pin);
        }

        foreach (DartPin pin in luckyDartPins)
        {
            // Stop hides each lucky pin at start and clears its timeout.
            pin.Stop();
        }
    }

    #endregion

    public DartPin GetNextArrow()
    {
        if (DartGameSystem.Instance.IsMakeLucky())
        {
            return NextLuckyArrow();
        }

        // Dequeue followed by re-enqueue rotates the pins: with A, B, C it returns A and leaves B,
        // C, A. An empty queue throws.
        DartPin returnPin = m_qDartPins.Dequeue();
        m_qDartPins.Enqueue(returnPin);
        return returnPin;
    }

    private DartPin NextLuckyArrow()
    {
        LuckySystem.LuckyType luckyType = DartGameSystem.Instance.MakeLuckyType();

        foreach (DartPinLucky pin in luckyDartPins)
        {
            if (pin.luckyType == luckyType)
            {
                return pin;
            }
        }

        // With no lucky pin of that type, the normal rotation is used.
        DartPin returnPin = m_qDartPins.Dequeue();
        m_qDartPins.Enqueue(returnPin);
        return returnPin;
    }
}
