using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.Game.Define
{
	// 셀 좌표 (x: 열, y: 행, y = 0 이 맨 위)
	public struct Point
	{
		public int x;
		public int y;

		public Point(int x_, int y_)
		{
			x = x_;
			y = y_;
		}

		public static Point Zero()
		{
			return new Point(0, 0);
		}
	}

	public enum ObjectType
	{
		NONE,
		BLOCK,
		DUMMY,
		DEVICE,
		HIDING,
		BACK,
		SKIN,
		FRONT,
		BOSS,
	}

	// Cell 은 BENEFIT 에서 NONE 쪽으로 내려가며 확인한다
	public enum MatchType
	{
		NONE,
		THREE,
		SQUARE,
		ROW,
		COLUMN,
		CROSS,
		FIVE,
		BENEFIT,
	}

	// 매치 모양: 기준 셀(0,0)을 뺀 나머지 셀의 좌표 차이, 기준 셀이 모양의 어느 칸에 있어도 찾도록 모든 경우를 담는다
	public static class MatchPattern
	{
		public static Point[][] three;		// 가로/세로 3개
		public static Point[][] square;		// 2x2
		public static Point[][] row;		// 가로 4개
		public static Point[][] column;		// 세로 4개
		public static Point[][] cross;		// 가로 3개와 세로 3개가 한 칸을 공유 (L, T, +)
		public static Point[][] five;		// 가로/세로 5개
		public static Point[][] benefit;	// 6개 한 줄, 또는 5개 줄과 3개 줄이 한 칸을 공유 (7개)

		static MatchPattern()
		{
			three = Build(Lines(3, true), Lines(3, false));
			square = Build(new List<Point[]> { new Point[] { new Point(0, 0), new Point(1, 0), new Point(0, 1), new Point(1, 1) } });
			row = Build(Lines(4, true));
			column = Build(Lines(4, false));
			cross = Build(Crosses(3, 3));
			five = Build(Lines(5, true), Lines(5, false));
			benefit = Build(Lines(6, true), Lines(6, false), Crosses(5, 3), Crosses(3, 5));
		}

		// 길이 length 의 줄 하나
		static List<Point[]> Lines(int length_, bool horizontal_)
		{
			Point[] shape = new Point[length_];
			for(int i = 0; i < length_; ++i)
			{
				shape[i] = horizontal_ ? new Point(i, 0) : new Point(0, i);
			}
			return new List<Point[]> { shape };
		}

		// 가로 줄과 세로 줄이 한 칸을 공유하는 모든 모양
		static List<Point[]> Crosses(int width_, int height_)
		{
			List<Point[]> shapes = new List<Point[]>();
			for(int cx = 0; cx < width_; ++cx)
			{
				for(int cy = 0; cy < height_; ++cy)
				{
					List<Point> shape = new List<Point>();
					for(int x = 0; x < width_; ++x)
					{
						shape.Add(new Point(x, cy));
					}
					for(int y = 0; y < height_; ++y)
					{
						if(y != cy)
						{
							shape.Add(new Point(cx, y));
						}
					}
					shapes.Add(shape.ToArray());
				}
			}
			return shapes;
		}

		// 모양의 각 칸을 기준 셀로 두고 나머지 칸의 차이를 만든다
		static Point[][] Build(params List<Point[]>[] shape_lists)
		{
			List<Point[]> patterns = new List<Point[]>();
			foreach(List<Point[]> shapes in shape_lists)
			{
				foreach(Point[] shape in shapes)
				{
					foreach(Point origin in shape)
					{
						List<Point> offsets = new List<Point>();
						foreach(Point p in shape)
						{
							if(p.x != origin.x || p.y != origin.y)
							{
								offsets.Add(new Point(p.x - origin.x, p.y - origin.y));
							}
						}
						patterns.Add(offsets.ToArray());
					}
				}
			}
			return patterns.ToArray();
		}
	}

	// 힌트 (매치 가능한 이동)
	public class HintInfo
	{
		public enum State
		{
			NO,
			UP,
			DOWN,
			LEFT,
			RIGHT,
		}

		public Cell benchmarkCell;
		public List<Cell> enableMatchCellList = new List<Cell>();
		public State state;

		public void Init()
		{
			benchmarkCell = null;
			enableMatchCellList.Clear();
			state = State.NO;
		}
	}

	// 터치 정보 (fingerId < 0 : 없음)
	public class TouchInfo
	{
		public int fingerId;
		public Vector2 position;

		public TouchInfo()
		{
			Init();
		}

		public TouchInfo(int finger_id, Vector3 position_)
		{
			fingerId = finger_id;
			position = new Vector2(position_.x, position_.y);
		}

		public void Init()
		{
			fingerId = -1;
			position = Vector2.zero;
		}
	}

	public enum BossAbility
	{
		NONE,
		ANGRY_HEAL,
		ANGRY_SHIELD,
	}

	// 소재 종류 (값은 소재 스프라이트 번호)
	public enum MaterialType
	{
		NONE,
		NORMAL,
	}

	// 이전 버전의 셀 종류 이름: 지금의 CellInfo.Type 값 (BossBase.CheckEnableMove 는 NORMAL 을 보스가 설 수 없는 칸으로 쓴다)
	public static class CellType
	{
		public const CellInfo.Type NONE = CellInfo.Type.EMPTY;
		public const CellInfo.Type NORMAL = CellInfo.Type.EMPTY;
	}
}
