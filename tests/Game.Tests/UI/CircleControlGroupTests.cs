using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // The ring of items turned one slot at a time (the pet awakening's ring, PetCommonUI, with its angles).
    public class CircleControlGroupTests
    {
        private static CircleControlGroup Ring(List<float> indices)
        {
            GameObject item = new GameObject("item");
            new GameObject("icon").transform.parent = item.transform;
            CircleControlGroup group = new CircleControlGroup
            {
                parent = new GameObject("ring"),
                item = item,
                deltaAngle = 24.0f,
                minAngle = 18,
                maxAngle = 186,
                lastAngle = 18,
            };
            group.InitAction((go, index) => indices.Add(index));
            return group;
        }

        // 18 to 186 degrees by 24: seven items, data -3 to 3; the first turn puts the item it recycles after the last.
        [Fact]
        public void TheFirstTurnAfterTheRingIsBuiltGivesTheRecycledItemTheDataAfterTheLastItem()
        {
            List<float> indices = new List<float>();
            CircleControlGroup group = Ring(indices);

            group.InitControl(true);
            group.MoveToTarget();

            Assert.Equal(new List<float> { -3, -2, -1, 0, 1, 2, 3, 4 }, indices);
        }

        // The same ring turned the other way: the item at 18 degrees goes to 186, above the highest, first among the
        // items, with the data before the first item.
        [Fact]
        public void ATurnTheOtherWayPutsTheLowestItemAboveTheHighestWithTheDataBeforeTheFirst()
        {
            List<float> indices = new List<float>();
            CircleControlGroup group = Ring(indices);
            group.InitControl(true);
            GameObject lowest = group.parent.transform.GetChild(6).gameObject;

            group.MoveToTarget(0.3f, null, false);

            Assert.Equal(new List<float> { -3, -2, -1, 0, 1, 2, 3, -4 }, indices);
            Assert.Same(lowest, group.parent.transform.GetChild(0).gameObject);
            Vector3 at = lowest.transform.localPosition;
            Assert.Equal(Mathf.Cos(186 * Mathf.PI / 180) * 100, at.x, 3);
            Assert.Equal(Mathf.Sin(186 * Mathf.PI / 180) * 100, at.y, 3);
        }
    }
}
