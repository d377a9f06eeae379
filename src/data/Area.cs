using java.util;
using kairo.unity.ui;

namespace data {
	/// <summary>An area to explore: its courses, the food a departure costs and its progress.</summary>
	public class Area {
		public string name_;
		public int new_, searchEnd_, perfect_, cost_;
		public Vector courses_ = new Vector();

		public Area(string[] f) {
			name_ = f[1];
			cost_ = int.Parse(f[2]);
			perfect_ = int.Parse(f[3]);
		}

		public Vector GetOpenCourse() {
			Vector open = new Vector();
			for (int i = 0; i < courses_.Size(); i++) {
				if (((Course)courses_.ElementAt(i)).open_ != 0) {
					open.AddElement(courses_.ElementAt(i));
				}
			}
			return open;
		}

		public int GetDepartureCost() {
			return cost_;
		}
	}

	public class Course {
		public int id_, open_;
		public string name_;
		private Area area_;

		public Course(int id, Area area, string[] f) {
			id_ = id;
			area_ = area;
			name_ = f[2];
			open_ = int.Parse(f[3]);
			area.courses_.AddElement(this);
		}

		/// <summary>The course's event art; blank in this program.</summary>
		public ResourceManager LoadResource() {
			return new ResourceManager(null, null, null, null, null, null, null);
		}

		public Area GetArea() {
			return area_;
		}
	}
}
