/*
 * Holds a number together with its unit and converts it. v yields the value in a base unit: mm, N,
 * MPa, N·mm, mm², or N/mm for force per length. toUnit returns a new MyDouble in another unit, and
 * dblUnit returns a plain double in the requested unit. Comparisons, dMin and dMax work on base
 * values, while ToString and roundTo print the stored value with its unit's description. A unit
 * with no case in a switch yields 1e99 rather than an exception.
 */
using System;

namespace apitankmain
{
    //unit converion scheme for our little IBC tool
    //all calculations should be done in these units for consistency. 
    public  class MyDouble
    {
        private double mValue;
        private Unit mUnit;

        /// <summary>
        /// Defaults to 0 mm.
        /// </summary>
        public MyDouble()
        {
            mValue = 0;
            mUnit = Unit.mm;
        }

        public MyDouble(double value, Unit unit)
        {
            mValue = value;
            mUnit = unit;
        }

        /// <summary>
        /// Multiplies the stored value by its unit's factor, e.g. 2 ft gives 2 × 304.8 = 609.6 mm,
        /// and 36 ksi gives about 248.2 MPa. Units with no case, psi among them, return 1e99.
        /// </summary>
        public double v
        {
            get
            {
                switch (mUnit)
                {
                    case Unit.mm:
                        return mValue;
                    case Unit.@in:
                        return mValue * 25.4;
                    case Unit.m:
                        return mValue * 1000.0;
                    case Unit.ft:
                        return mValue * 304.8;
                    case Unit.N:
                        return mValue;
                    case Unit.kN:
                        return mValue * 1000.0;
                    case Unit.lbf:
                        return mValue * 4.4482216152605;
                    case Unit.kip:
                        // 1 kip is 1000 lbf, so about 4448.2 N.
                        return mValue * 4.4482216152605 * 1000.0;
                    case Unit.MPa:
                        return mValue;
                    case Unit.ksi:
                        return mValue * 6.894757293168361;
                    case Unit.Nm:
                        return mValue * 1000;
                    case Unit.kNm:
                        return mValue * 1000 * 1000;
                    case Unit.kipft:
                        // 1 kip·ft is about 1.3558 kN·m, i.e. about 1.3558e6 N·mm.
                        return mValue * 1.35581794833140030 * 1000 * 1000;
                    case Unit.mm2:
                        return mValue;
                    case Unit.in2:
                        return mValue * 25.4 * 25.4;
                    case Unit.kPa_per_mm:
                        return (mValue) * (1.0 / 1000.0); //1kpa/m=1kpa/1000mm
                    case Unit.ksf_per_in:
                        return mValue * 1.88504956615495e-3;
                    case Unit.kN_per_m:
                        return mValue * 1.0;
                    case Unit.kip_per_ft:
                        return mValue * 14.593902937206364;
                    case Unit.N_per_m:
                        return mValue * (1.0 / 1000.0);
                    case Unit.lbf_per_ft:
                        return mValue * (14.593902937206364 * 1.0 / 1000.0);
                    default:
                        return 1.0e99;
                }
            }

        }

        /// <summary>
        /// Converts the base value into the target unit and wraps it, e.g. 609.6 mm to ft gives 2
        /// ft. Targets without a case (Nm, mm2, N_per_m) return 1e99 tagged with the current unit.
        /// </summary>
        public MyDouble toUnit(Unit unit)
        {
            switch (unit)
            {
                case Unit.N:
                    return new MyDouble(this.v, Unit.N);
                case Unit.kN:
                    return new MyDouble(this.v / 1000.0, Unit.kN);
                case Unit.lbf:
                    return new MyDouble(this.v * 0.2248089430997105, Unit.lbf);
                case Unit.kip:
                    return new MyDouble(this.v * 0.000224808943099710, Unit.kip);
                case Unit.mm:
                    return new MyDouble(this.v, Unit.mm);
                case Unit.m:
                    return new MyDouble(this.v / 1000.0, Unit.m);
                case Unit.@in:
                    return new MyDouble(this.v / 25.4, Unit.@in);
                case Unit.ft:
                    return (new MyDouble(this.v / 304.8, Unit.ft));
                case Unit.MPa:
                    return new MyDouble(this.v, Unit.MPa);
                case Unit.ksi:
                    return new MyDouble(this.v * 0.14503773773020923, Unit.ksi);
                case Unit.psi:
                    return new MyDouble(this.v * 145.03773773020922, Unit.psi);
                case Unit.kNm:
                    return new MyDouble(this.v * (1.0 / 1000.0 / 1000.0), Unit.kNm);
                case Unit.kipft:
                    return new MyDouble(this.v * 7.3756214928e-7, Unit.kipft);
                case Unit.in2:
                    return new MyDouble(this.v / 25.4 / 25.4, Unit.in2);
                case Unit.kPa_per_mm:
                    return new MyDouble(this.v * 1000.0, Unit.kPa_per_mm);
                case Unit.ksf_per_in:
                    return new MyDouble(this.v * 530.4900295220133, Unit.ksf_per_in);
                case Unit.kN_per_m:
                    return new MyDouble(this.v, Unit.kN_per_m);
                case Unit.lbf_per_ft:
                    return new MyDouble(this.v * 68.52176585679177, Unit.lbf_per_ft);
                case Unit.kip_per_ft:
                    return new MyDouble(this.v * 0.06852176585679176, Unit.kip_per_ft);

                default:
                    return new MyDouble(1.0e+99, this.mUnit);
            }


        }

        /// <summary>
        /// Plain-double counterpart of toUnit; getReport uses it to pass heights in metres.
        /// </summary>
        public double dblUnit(Unit unit)
        {
            return (this.dblValueInUnit(unit));

        }


        //converts current value to a value corresponding to the unit specified. 
        private double dblValueInUnit(Unit unit)
        {
            switch (unit)
            {
                case Unit.mm:
                    return (this.v);
                case Unit.m:
                    return (this.v / 1000.0);
                case Unit.@in:
                    return (this.v / 25.4);
                case Unit.ft:
                    return (this.v / 304.79999999999995);
                case Unit.N:
                    return (this.v);
                case Unit.kN:
                    return (this.v / 1000.0);
                case Unit.lbf:
                    return (this.v / 4.448);
                case Unit.kip:
                    return (this.v / 4.448e3);
                case Unit.Nm:
                    return (this.v / 1000.0);
                case Unit.kNm:
                    return (this.v / 1.0e6);
                case Unit.kipft:
                    return (this.v / 1.3557504e6);
                case Unit.MPa:
                    return (this.v);
                case Unit.ksi:
                    return (this.v * Math.Pow(25.4, 2.0) / 4.448e3);
                case Unit.psi:
                    return (this.v * Math.Pow(25.4, 2.0) / 4.448);
                case Unit.mm2:
                    return (this.v);
                case Unit.in2:
                    return (this.v / Math.Pow(25.4, 2.0));
                case Unit.kPa_per_mm:
                    return (this.v * 1000.0);
                case Unit.ksf_per_in:
                    return (this.v) * (530.4900295220133);
                case Unit.N_per_m:
                    return (this.v * 1000.0);
                case Unit.lbf_per_ft:
                    return (this.v * 68.52176585679177);
                default:
                    return 1e99;

            }

        }

        //tolerance of comparison estimator. 
        private static double tolerance = 1e-6;

        /// <summary>
        /// Compares base values, so 1 m and 1000 mm are equal; any difference under the tolerance
        /// also counts as equal.
        /// </summary>
        public bool isEqual(MyDouble myDouble)
        { 
            if (Math.Abs(myDouble.v-this.v)<MyDouble.tolerance)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Prints the stored value rather than the base value, rounded to two decimals, followed by
        /// the unit's Description text or its name.
        /// </summary>
        public override string ToString()
        {

            return (Util.r2str(this.mValue, 2) + MyDouble.GetEnumDescription(mUnit));

        }

        public string roundTo(int dec)
        {

            return (Util.r2str(this.mValue, dec) + MyDouble.GetEnumDescription(mUnit));

        }

        /// <summary>
        /// Compares base values, so mixed units work; on a tie num2 is returned.
        /// </summary>
        public static  MyDouble dMax(MyDouble num1, MyDouble num2)
        {
            if( num1.v >num2.v)
            {
                return num1;
            }
            else
            {
                return num2;
            }

        }

        /// <summary>
        /// On a tie num1 is returned.
        /// </summary>
        public static MyDouble dMin(MyDouble num1, MyDouble num2)
        {
            if (num1.v > num2.v)
            {
                return num2;
            }
            else
            {
                return num1;
            }

        }

        /// <summary>
        /// Reads the DescriptionAttribute on the enum member by reflection and falls back to the
        /// member name when there is none.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0) return attributes[0].Description;
            else return value.ToString();
        }




    }
}
