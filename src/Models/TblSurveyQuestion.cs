/*
 * A survey question row with a title and Necessary, Anatomical and Status flags. Its options and
 * responses are sets the constructor starts empty, so they can be added to before the first save.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public partial class TblSurveyQuestion
    {
        public TblSurveyQuestion()
        {
            TblSurveyQuestionOptions = new HashSet<TblSurveyQuestionOption>();
            TblSurveyResponses = new HashSet<TblSurveyResponse>();
        }

        public int Id { get; set; }
        public int Survey { get; set; }
        public string Title { get; set; }
        public bool Necessary { get; set; }
        public bool Anatomical { get; set; }
        public bool Status { get; set; }

        public virtual TblSurvey TblSurvey { get; set; }
        public virtual ICollection<TblSurveyQuestionOption> TblSurveyQuestionOptions { get; set; }
        public virtual ICollection<TblSurveyResponse> TblSurveyResponses { get; set; }
    }
}
