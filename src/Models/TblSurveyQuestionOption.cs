using System.Collections.Generic;

namespace AlvoFen.Models
{
    public partial class TblSurveyQuestionOption
    {
        public TblSurveyQuestionOption()
        {
            TblSurveyResponses = new HashSet<TblSurveyResponse>();
        }

        public int Id { get; set; }
        public int Question { get; set; }
        public string Title { get; set; }
        public bool Status { get; set; }

        public virtual TblSurveyQuestion TblSurveyQuestion { get; set; }
        public virtual ICollection<TblSurveyResponse> TblSurveyResponses { get; set; }
    }
}
