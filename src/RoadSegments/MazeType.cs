namespace Assets.RoadSegments
{
	/// <summary>
	/// The maze layouts that MazeManager reads, one character a cell: " " road, "X" toll road,
	/// "G" ground, "J" trees, "H" a small house. Each string is a row: row h lies at world
	/// z = h and column l at world x = l, plus the layout's starting point (0, 0 for the main
	/// city and the tutorials). So the first row written is the lowest z.
	/// </summary>
	public static class MazeType
	{
		/// <summary>
		/// The main city: 30 rows (z 0 to 29) by 33 columns (x 0 to 32), roads from x 7 (the camera's
		/// left bound) to 32. Row 0 is shared with the park's last row, so it holds no road. The park's
		/// toll roads join the road at (13, 1) and (29, 1), the old town's at (32, 9) and (32, 26); each
		/// of these is a plain straight beside a junction, so no car starts on it before it is rebuilt.
		/// Train station 1 starts at (11, 14) and helipads 3 and 4 at (23, 19), both on vertical straights
		/// with ground beside them.
		/// </summary>
		public static readonly string[,] MainMaze = Layout(
			"GGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGG",
			"GGGGGGG                          ",
			"GGGGGGG HHH HH HHH HHHH HHHH HHH ",
			"GGGGGGG HHH HH HHH HHHH HHHH HHH ",
			"GGGGGGG HHH HH HHH HHHH HHHH HHH ",
			"GGGGGGG                          ",
			"GGGGGGG HHH HH HHH HHHH HHHH HHH ",
			"GGGGGGG HHH HH HHH HHHH HHHH HHH ",
			"GGGGGGG HHH HH HHH HHHH HHHH HHH ",
			"GGGGGGG HHH HH HHH HHHH HHHH HHH ",
			"GGGGGGG                          ",
			"GGGGGGG GGG HH HHH HHHH HHHH HHH ",
			"GGGGGGG GGG HH HHH HHHH HHHH HHH ",
			"GGGGGGG GGG HH HHH HHHH HHHH HHH ",
			"GGGGGGG GGG HH HHH HHHH HHHH HHH ",
			"GGGGGGG GGG HH HHH HHHH HHHH HHH ",
			"GGGGGGG                          ",
			"GGGGGGG HHH HH HHH GGGG HHHH HHH ",
			"GGGGGGG HHH HH HHH GGGG HHHH HHH ",
			"GGGGGGG HHH HH HHH GGGG HHHH HHH ",
			"GGGGGGG HHH HH HHH GGGG HHHH HHH ",
			"GGGGGGG                          ",
			"GGGGGGG HHH HH HHH HHHH HHHH HHH ",
			"GGGGGGG HHH HH HHH HHHH HHHH HHH ",
			"GGGGGGG HHH HH HHH HHHH HHHH HHH ",
			"GGGGGGG                          ",
			"GGGGGGG HHH HH HHH HHHH HHHH HHH ",
			"GGGGGGG HHH HH HHH HHHH HHHH HHH ",
			"GGGGGGG HHH HH HHH HHHH HHHH HHH ",
			"GGGGGGG                          ");

		/// <summary>
		/// The park (RoadArea.SouthCity), placed with its last row at z 0: the first row here is z -24.
		/// The toll roads at (13, 0) and (29, 0) lead up to the main city; (29, -1) is the gate the GPS uses
		/// from the old town. Train station 2 starts at (23, -23) on a horizontal straight and helipad 1 at
		/// (15, -18) on a vertical one.
		/// </summary>
		public static readonly string[,] CenrtalPark = Layout(
			"GGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGG",
			"GGGGGGG                          ",
			"GGGGGGG JJJ JJJ JJJ JJJJJ JJJ JJ ",
			"GGGGGGG JJJ JJJ JJJ JJJJJ JJJ JJ ",
			"GGGGGGG                          ",
			"GGGGGGG JJJ GGG JJJ JJJJJ JJJ JJ ",
			"GGGGGGG JJJ GGG JJJ JJJJJ JJJ JJ ",
			"GGGGGGG JJJ GGG JJJ JJJJJ JJJ JJ ",
			"GGGGGGG JJJ GGG JJJ JJJJJ JJJ JJ ",
			"GGGGGGG                          ",
			"GGGGGGG JJJ JJJ JJJ JJJJJ JJJ JJ ",
			"GGGGGGG JJJ JJJ JJJ JJJJJ JJJ JJ ",
			"GGGGGGG JJJ JJJ JJJ JJJJJ JJJ JJ ",
			"GGGGGGG JJJ JJJ JJJ JJJJJ JJJ JJ ",
			"GGGGGGG                          ",
			"GGGGGGG JJJ JJJ JJJ JJJJJ JJJ JJ ",
			"GGGGGGG JJJ JJJ JJJ JJJJJ JJJ JJ ",
			"GGGGGGG JJJ JJJ JJJ JJJJJ JJJ JJ ",
			"GGGGGGG JJJ JJJ JJJ JJJJJ JJJ JJ ",
			"GGGGGGG                          ",
			"GGGGGGG JJJ JJJ JJJ JJJJJ JJJ JJ ",
			"GGGGGGG JJJ JJJ JJJ JJJJJ JJJ JJ ",
			"GGGGGGG JJJ JJJ JJJ JJJJJ JJJ JJ ",
			"GGGGGGG                          ",
			"GGGGGGGGGGGGGXGGGGGGGGGGGGGGGXGGG");

		/// <summary>
		/// The old town, placed at x = columns - 3 = 33 (just right of the main city) and with its last row
		/// level with the main city's: the first row here is z 9. The toll roads at (33, 9) and (33, 26)
		/// lead left to the main city; (34, 9) is the gate the GPS uses from the park. Train station 3
		/// starts at (57, 16) on a vertical straight and helipad 2 at (42, 19) on a horizontal one. Roads
		/// end at x 61, the camera's right bound.
		/// </summary>
		public static readonly string[,] OldTown = Layout(
			"X                            GGGGGGG",
			"G HHH HHHH HHHH HHHH HHH HHH GGGGGGG",
			"G HHH HHHH HHHH HHHH HHH HHH GGGGGGG",
			"G HHH HHHH HHHH HHHH HHH HHH GGGGGGG",
			"G HHH HHHH HHHH HHHH HHH HHH GGGGGGG",
			"G                            GGGGGGG",
			"G HHH GGGG HHHH HHHH HHH GGG GGGGGGG",
			"G HHH GGGG HHHH HHHH HHH GGG GGGGGGG",
			"G HHH GGGG HHHH HHHH HHH GGG GGGGGGG",
			"G HHH GGGG HHHH HHHH HHH GGG GGGGGGG",
			"G                            GGGGGGG",
			"G HHH HHHH HHHH HHHH HHH HHH GGGGGGG",
			"G HHH HHHH HHHH HHHH HHH HHH GGGGGGG",
			"G                            GGGGGGG",
			"G HHH HHHH HHHH HHHH HHH HHH GGGGGGG",
			"G HHH HHHH HHHH HHHH HHH HHH GGGGGGG",
			"G HHH HHHH HHHH HHHH HHH HHH GGGGGGG",
			"X                            GGGGGGG",
			"GHHHHHHHHHHHHHHHHHHHHHHHHHHHHGGGGGGG",
			"GHHHHHHHHHHHHHHHHHHHHHHHHHHHHGGGGGGG",
			"GHHHHHHHHHHHHHHHHHHHHHHHHHHHHGGGGGGG");

		/// <summary>
		/// A ring, x 1 to 12 and z 4 to 8: the level starts at the left side and ends at the right, on
		/// the average z of the roads (6).
		/// </summary>
		public static readonly string[,] IndroductionMaze = Layout(
			"GGGGGGGGGGGGGG",
			"GGGGGGGGGGGGGG",
			"GGGGGGGGGGGGGG",
			"GGGGGGGGGGGGGG",
			"G            G",
			"G GGGGGGGGGG G",
			"G GGGGGGGGGG G",
			"G GGGGGGGGGG G",
			"G            G",
			"GGGGGGGGGGGGGG");

		/// <summary>
		/// A larger ring, x 2 to 17 and z 3 to 9, with the start and end on z 6.
		/// </summary>
		public static readonly string[,] IndroductionLargerMaze = Layout(
			"GGGGGGGGGGGGGGGGGGGG",
			"GGGGGGGGGGGGGGGGGGGG",
			"GGGGGGGGGGGGGGGGGGGG",
			"GG                GG",
			"GG GGGGGGGGGGGGGG GG",
			"GG GGGGGGGGGGGGGG GG",
			"GG GGGGGGGGGGGGGG GG",
			"GG GGGGGGGGGGGGGG GG",
			"GG GGGGGGGGGGGGGG GG",
			"GG                GG",
			"GGGGGGGGGGGGGGGGGGGG");

		/// <summary>
		/// A ring, x 2 to 19 and z 3 to 9, crossed by two roads (x 8 and 13) that meet it at four
		/// T-junctions. The start and end are on z 6.
		/// </summary>
		public static readonly string[,] IndroductionMazeWithTurns = Layout(
			"GGGGGGGGGGGGGGGGGGGGGG",
			"GGGGGGGGGGGGGGGGGGGGGG",
			"GGGGGGGGGGGGGGGGGGGGGG",
			"GG                  GG",
			"GG GGGGG GGGG GGGGG GG",
			"GG GGGGG GGGG GGGGG GG",
			"GG GGGGG GGGG GGGGG GG",
			"GG GGGGG GGGG GGGGG GG",
			"GG GGGGG GGGG GGGGG GG",
			"GG                  GG",
			"GGGGGGGGGGGGGGGGGGGGGG");

		/// <summary>
		/// A grid, x 2 to 22 and z 2 to 10, with crossroads at z 6. The level starts one above the lowest
		/// road at the left (2, 3) and ends one below the highest at the right (22, 9).
		/// </summary>
		public static readonly string[,] IndroductionMazeWithCrossRoads = Layout(
			"GGGGGGGGGGGGGGGGGGGGGGGGG",
			"GGGGGGGGGGGGGGGGGGGGGGGGG",
			"GG                     GG",
			"GG GGGG GGGG GGGG GGGG GG",
			"GG GGGG GGGG GGGG GGGG GG",
			"GG GGGG GGGG GGGG GGGG GG",
			"GG                     GG",
			"GG GGGG GGGG GGGG GGGG GG",
			"GG GGGG GGGG GGGG GGGG GG",
			"GG GGGG GGGG GGGG GGGG GG",
			"GG                     GG",
			"GGGGGGGGGGGGGGGGGGGGGGGGG",
			"GGGGGGGGGGGGGGGGGGGGGGGGG");

		/// <summary>
		/// Turns the rows into the grid MazeManager reads: layout[h, l] is the character at l of row h.
		/// </summary>
		private static string[,] Layout(params string[] rows)
		{
			var layout = new string[rows.Length, rows[0].Length];

			for (int h = 0; h < rows.Length; h++)
			{
				for (int l = 0; l < rows[h].Length; l++)
				{
					layout[h, l] = rows[h][l].ToString();
				}
			}

			return layout;
		}
	}
}
