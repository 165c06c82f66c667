/*
 * Holds two before/after count pairs, one for the item consumed and one for the item gained; each
 * pair is written only through its own setter, and every count reads as 0 until set.
 */
using UnityEngine;

public class ConsumeModalInfo
{
  public int incrementItemBeforeCount { get; private set; }
  public int incrementItemAfterCount { get; private set; }
  public int consumeItemBeforeCount { get; private set; }
  public int consumeItemAfterCount { get; private set; }

  public void SetConsumeItemCount(int consumeItemBeforeCount, int consumeItemAfterCount)
  {
    this.consumeItemBeforeCount = consumeItemBeforeCount;
    this.consumeItemAfterCount = consumeItemAfterCount;
  }

  public void SetIncrementItemCount(int incrementItemBeforeCount, int incrementItemAfterCount)
  {
    this.incrementItemBeforeCount = incrementItemBeforeCount;
    this.incrementItemAfterCount = incrementItemAfterCount;
  }
}
