namespace AlvoFen.Models
{
    public class dt<T1, T2, T3, T4, T5, T6>
    {
        public dt(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6)
        {
            Item1 = item1; Item2 = item2; Item3 = item3; Item4 = item4; Item5 = item5; Item6 = item6;
        }

        public T1 Item1 { get; set; }
        public T2 Item2 { get; set; }
        public T3 Item3 { get; set; }
        public T4 Item4 { get; set; }
        public T5 Item5 { get; set; }
        public T6 Item6 { get; set; }
    }

    public class du<T1, T2, T3>
    {
        public du(T1 item1, T2 item2, T3 item3)
        {
            Item1 = item1; Item2 = item2; Item3 = item3;
        }

        public T1 Item1 { get; set; }
        public T2 Item2 { get; set; }
        public T3 Item3 { get; set; }
    }

    public class dv<T1, T2, T3, T4, T5, T6> : dt<T1, T2, T3, T4, T5, T6>
    {
        public dv(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6) : base(item1, item2, item3, item4, item5, item6)
        {
        }
    }

    public class y<T1, T2, T3, T4>
    {
        public y(T1 draw, T2 recordsTotal, T3 recordsFiltered, T4 data)
        {
            this.draw = draw; this.recordsTotal = recordsTotal; this.recordsFiltered = recordsFiltered; this.data = data;
        }

        public T1 draw { get; set; }
        public T2 recordsTotal { get; set; }
        public T3 recordsFiltered { get; set; }
        public T4 data { get; set; }
    }

    public class dm<T1, T2, T3, T4, T5>
    {
        public dm(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5)
        {
            Item1 = item1; Item2 = item2; Item3 = item3; Item4 = item4; Item5 = item5;
        }

        public T1 Item1 { get; set; }
        public T2 Item2 { get; set; }
        public T3 Item3 { get; set; }
        public T4 Item4 { get; set; }
        public T5 Item5 { get; set; }
    }

    public class bd<T1, T2>
    {
        public bd(T1 item1, T2 item2)
        {
            Item1 = item1; Item2 = item2;
        }

        public T1 Item1 { get; set; }
        public T2 Item2 { get; set; }
    }
}
