/*
 * Keeps score lists for easy, medium and hard, each seeded with five zeros. Whenever a score is
 * placed, the whole object is saved to isolated storage settings under "scores".
 */
namespace WordGame {
	using System.Collections.Generic;
	using System.IO.IsolatedStorage;
	using System.Xml.Serialization;
	using FarseerPhysics;
	public class HighScores {
		public List<double> easyScores { get; set; }
		public List<double> medScores { get; set; }
		public List<double> hardScores { get; set; }
		public int highScoreIndex { get; set; }

		public HighScores() {
			easyScores = new List<double>();
			medScores = new List<double>();
			hardScores = new List<double>();

			for (int i = 0; i < 5; i++) {
				easyScores.Add(0);
				medScores.Add(0);
				hardScores.Add(0);
			}
		}

		public void addEasy(double d) {
			addScore(easyScores, d);
		}
		public void addMedium(double d) {
			addScore(medScores, d);
		}
		public void addHard(double d) {
			addScore(hardScores, d);
		}
		/// <summary>
		/// Lower scores are better and zero marks an empty slot. A score goes in front of the first
		/// empty or higher entry among the first five; for example, 14 into [12, 15, 0, 0, 0] lands
		/// at index 1. Otherwise highScoreIndex stays -1 and nothing is saved.
		/// </summary>
		private void addScore(List<double> scores, double d) {
			highScoreIndex = -1;
			for (int i = 0; i < 5; i++) {
				if (scores[i] == 0 || d < scores[i]) {
					scores.Insert(i, d);
					highScoreIndex = i;
					save();
					return;
				}
			}
		}

		private void save() {
			IsolatedStorageSettings.ApplicationSettings["scores"] = this;
			IsolatedStorageSettings.ApplicationSettings.Save();
		}
	}
}
