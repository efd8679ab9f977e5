/*
 * Provides 2D geometry helpers on integer Points for direction codes, angles, sector and circle
 * hit tests, projected points, distances and obstruction flags. The direction codes,
 * GetCircleAngle, GetExtensionPoint and GetAngleRangeByDirection share one convention: 0° points
 * to +Y and angles grow toward +X, so +X is 90°, −Y is 180° and −X is 270°. Direction code n
 * corresponds to n × 45° in that convention. GetAngle instead uses the standard Atan2 angle in
 * degrees.
 */
using AldaRix.Drawing;
using System;

namespace AldaRix.GameEngine.Utilities
{
	public class MovingUtils
	{
		/// <summary>
		/// Codes run 0..7 in steps of 45°, starting at +Y (0) through +X (2), −Y (4) and −X (6).
		/// When the target equals the current point, the result stays 0.
		/// </summary>
		public static int GetDirectionByAspect(int targetX, int targetY, int currentX, int currentY)
		{
			int directionCode = 0;
			if (targetX < currentX)
			{
				if (targetY < currentY)
				{
					directionCode = 5;
				}
				else if (targetY == currentY)
				{
					directionCode = 6;
				}
				else if (targetY > currentY)
				{
					directionCode = 7;
				}
			}
			else if (targetX == currentX)
			{
				if (targetY < currentY)
				{
					directionCode = 4;
				}
				else if (targetY > currentY)
				{
					directionCode = 0;
				}
			}
			else if (targetX > currentX)
			{
				if (targetY < currentY)
				{
					directionCode = 3;
				}
				else if (targetY == currentY)
				{
					directionCode = 2;
				}
				else if (targetY > currentY)
				{
					directionCode = 1;
				}
			}
			return directionCode;
		}

		/// <summary>
		/// Takes (y, x) in Atan2 order and returns degrees in (−180, 180], measured from +X. This
		/// is not the convention the other methods use.
		/// </summary>
		public static double GetAngle(double y, double x)
		{
			return Math.Atan2(y, x) / 3.1415926535897931 * 180.0;
		}

		public static void GetAngleRangeByDirection(int direction, double angleLimit, out double loAngle, out double hiAngle)
		{
			loAngle = 0.0;
			hiAngle = 0.0;
			if (angleLimit <= 0.0 || angleLimit >= 360.0)
			{
				loAngle = 0.0;
				hiAngle = 360.0;
				return;
			}
			// Builds a sector of width angleLimit centred on direction × 45°. Direction 1 with a
			// limit of 90 gives 0..90. Direction 0 with a limit of 90 gives lo 315 and hi 45,
			// which InAngleRange treats as wrapping past 0. A limit of 0 or less, or 360 or more,
			// means the full circle.
			double centreAngle = 45.0 * (double)direction;
			hiAngle = centreAngle + angleLimit / 2.0;
			if (hiAngle >= 360.0)
			{
				hiAngle -= 360.0;
			}
			loAngle = centreAngle - angleLimit / 2.0;
			if (loAngle < 0.0)
			{
				loAngle = 360.0 + loAngle;
			}
		}

		public static bool InCircleByAngle(Point target, Point center, double radius, double loAngle, double hiAngle)
		{
			double circleAngle = GetCircleAngle(center, target);
			// Requires both the sector test and a squared distance within radius², with both
			// boundaries inclusive.
			return InAngleRange(circleAngle, loAngle, hiAngle) && (Math.Pow((double)(target.X - center.X), 2.0) + Math.Pow((double)(target.Y - center.Y), 2.0) <= Math.Pow(radius, 2.0));
		}

		public static bool InCircle(Point target, Point center, double radius)
		{
			int distanceSquared = (target.X - center.X) * (target.X - center.X) + (target.Y - center.Y) * (target.Y - center.Y);
			return (double)distanceSquared <= radius * radius;
		}

		public static Point GetExtensionPoint(Point op, double angle, double length = 100.0)
		{
			// Axis angles are handled exactly. Inside each quadrant, the angle from the nearest
			// vertical axis gives sin for X and cos for Y, and each offset is truncated to int.
			// For example, 30° with length 100 gives (+50, +86). Angles below 0 or at 360 and
			// above return op unchanged.
			if (angle == 0.0)
			{
				return new Point(op.X, op.Y + (int)length);
			}
			if (angle > 0.0 && angle < 90.0)
			{
				double radians = angle * 3.1415926535897931 / 180.0;
				double offsetX = Math.Sin(radians) * length;
				double offsetY = Math.Cos(radians) * length;
				return new Point(op.X + (int)offsetX, op.Y + (int)offsetY);
			}
			if (angle == 90.0)
			{
				return new Point(op.X + (int)length, op.Y);
			}
			if (angle > 90.0 && angle < 180.0)
			{
				double radians = (180.0 - angle) * 3.1415926535897931 / 180.0;
				double offsetX = Math.Sin(radians) * length;
				double offsetY = Math.Cos(radians) * length;
				return new Point(op.X + (int)offsetX, op.Y - (int)offsetY);
			}
			if (angle == 180.0)
			{
				return new Point(op.X, op.Y - (int)length);
			}
			if (angle > 180.0 && angle < 270.0)
			{
				double radians = (angle - 180.0) * 3.1415926535897931 / 180.0;
				double offsetX = Math.Sin(radians) * length;
				double offsetY = Math.Cos(radians) * length;
				return new Point(op.X - (int)offsetX, op.Y - (int)offsetY);
			}
			if (angle == 270.0)
			{
				return new Point(op.X - (int)length, op.Y);
			}
			if (angle > 270.0 && angle < 360.0)
			{
				double radians = (360.0 - angle) * 3.1415926535897931 / 180.0;
				double offsetX = Math.Sin(radians) * length;
				double offsetY = Math.Cos(radians) * length;
				return new Point(op.X - (int)offsetX, op.Y + (int)offsetY);
			}
			return op;
		}

		public static double GetTwoPointDistance(Point start, Point end)
		{
			return Math.Sqrt(Math.Pow((double)(end.X - start.X), 2.0) + Math.Pow((double)(end.Y - start.Y), 2.0));
		}

		public static double GetTwoPointGridDistance(Point start, Point end)
		{
			// Snaps coordinates to 100-unit cells by integer division before measuring. (150, 0)
			// to (420, 0) gives cells 1 and 4, so the result is 300.
			int gridDeltaX = end.X / 100 - start.X / 100;
			gridDeltaX *= 100;
			int gridDeltaY = end.Y / 100 - start.Y / 100;
			gridDeltaY *= 100;
			return Math.Sqrt(Math.Pow((double)gridDeltaX, 2.0) + Math.Pow((double)gridDeltaY, 2.0));
		}

		private static double GetCircleAngle(Point p0, Point p1)
		{
			if (p0 == p1)
			{
				return 0.0;
			}
			// The acute angle from the X axis is folded into the 0..360 convention by quadrant. A
			// point straight above +Y gives 0, and a point on +X gives 90.
			double angleDegrees = Math.Atan2((double)Math.Abs(p1.Y - p0.Y), (double)Math.Abs(p1.X - p0.X)) * 180.0 / 3.1415926535897931;
			if (p1.X >= p0.X && p0.Y < p1.Y)
			{
				angleDegrees = 90.0 - angleDegrees;
			}
			else if (p1.X >= p0.X && p0.Y >= p1.Y)
			{
				angleDegrees = 90.0 + angleDegrees;
			}
			else if (p1.X < p0.X && p0.Y >= p1.Y)
			{
				angleDegrees = 270.0 - angleDegrees;
			}
			else if (p1.X < p0.X && p0.Y < p1.Y)
			{
				angleDegrees = 270.0 + angleDegrees;
			}
			return angleDegrees;
		}

		private static bool InAngleRange(double angle, double loAngle, double hiAngle)
		{
			// When hi is not above lo, the range wraps: with lo 315 and hi 45, both 350 and 10 are
			// inside and 90 is not.
			return (hiAngle <= loAngle) ? (angle >= loAngle && angle < 360.0 || (angle >= 0.0 && angle <= hiAngle)) : (angle >= loAngle && angle <= hiAngle);
		}

		public static bool IsObstruct(byte type, int obstructFlag)
		{
			// Type 1 never obstructs. Types 0, 2, 3 and 4 test bits 0, 1, 2 and 3 of the flag, and
			// any other type returns false. For example, a flag of 5 obstructs types 0 and 3 but
			// not type 2.
			if (type == 1)
			{
				return false;
			}
			if (type == 0 && (obstructFlag & 1) == 1)
			{
				return true;
			}
			if (type == 2 && (obstructFlag >> 1 & 1) == 1)
			{
				return true;
			}
			if (type == 3 && (obstructFlag >> 2 & 1) == 1)
			{
				return true;
			}
			if (type == 4 && (obstructFlag >> 3 & 1) == 1)
			{
				return true;
			}
			return false;
		}

		public enum ObstructType
		{
			/// <summary>
			/// Single-bit values 1, 2, 4 and 8, the same bits that IsObstruct tests.
			/// </summary>
			Map = 1,
			GuangMu = 2,
			Ice = 4,
			Fire = 8,
		}
	}
}
