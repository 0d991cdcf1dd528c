/*
 * Barrack requirement block whose content sits under "Table" and which reruns UnitsUpdated on
 * every control update.
 */
using UnityEngine;

public class BarrackRequirementsBlock : RequirementBlock
{
 public override Transform ContentTransform
 {
  get
  {
   return Find("Table");
  }
 }

 protected override void UpdateControls()
 {
  base.UpdateControls();
  UnitsUpdated();
 }
}
