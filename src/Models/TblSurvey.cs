using System.Collections.Generic;

namespace AlvoFen.Models
{
    public partial class TblSurvey
    {
        public TblSurvey()
        {
            TblSurveyQuestions = new HashSet<TblSurveyQuestion>();
        }

        public int Id { get; set; }
        public string Title { get; set; }
        public bool Status { get; set; }

        public virtual ICollection<TblSurveyQuestion> TblSurveyQuestions { get; set; }
    }
}
