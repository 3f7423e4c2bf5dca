using System;
using System.Collections.Generic;
using System.Windows.Forms;
using STM;
using VocabActivity;

namespace VocabClassroom
{
	/// <summary>
	/// Does the classroom host's part on the stand-in classroom, all in one process: a teacher and
	/// the students named on the command line, each with a side of the activity.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			ClassRoom classroom = new ClassRoom("Classroom");
			VocabTeacherSide teacher = new VocabTeacherSide(classroom.Join("Teacher"));
			teacher.EndActivity += (c, i, info) => Console.WriteLine("Activity ended: " + info.Name);

			List<VocabStudentSide> students = new List<VocabStudentSide>();
			foreach (string name in args)
				students.Add(new VocabStudentSide(classroom.Join(name)));

			CreatorForm creator = new CreatorForm();
			creator.TestStart += test =>
			{
				teacher.Start(classroom, classroom, test);
				teacher.ShowResultsForm(test);
			};
			Application.Run(creator);

			foreach (VocabStudentSide student in students)
				student.Close();
			teacher.Close();
		}
	}
}
