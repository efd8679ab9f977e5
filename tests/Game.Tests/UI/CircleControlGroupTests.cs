using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // The ring of items turned one slot at a time (the pet awakening's ring, PetCommonUI, with its angles).
    public class CircleControlGroupTests
    {
        // 18 to 186 degrees by 24: seven items, data -3 to 3; the first turn puts the item it recycles after the last.
        [Fact]
        public void TheFirstTurnAfterTheRingIsBuiltGivesTheRecycledItemTheDataAfterTheLastItem()
        {
            GameObject item = new GameObject("item");
            new GameObject("icon").transform.parent = item.transform;
            List<float> indices = new List<float>();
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

            group.InitControl(true);
            group.MoveToTarget();

            Assert.Equal(new List<float> { -3, -2, -1, 0, 1, 2, 3, 4 }, indices);
        }
    }
}
