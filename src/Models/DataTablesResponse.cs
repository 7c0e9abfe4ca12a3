namespace AlvoFen.Models
{
    public class DataTablesResponse<T1, T2, T3, T4>
    {
        public DataTablesResponse(T1 draw, T2 recordsTotal, T3 recordsFiltered, T4 data)
        {
            this.draw = draw; this.recordsTotal = recordsTotal; this.recordsFiltered = recordsFiltered; this.data = data;
        }

        public T1 draw { get; set; }
        public T2 recordsTotal { get; set; }
        public T3 recordsFiltered { get; set; }
        public T4 data { get; set; }
    }
}
