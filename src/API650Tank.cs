/*
 * Sizes the shell courses, the bottom annulus and the seismic anchorage of a vertical cylindrical
 * tank, and renders the results as a text report. The constructor derives the seismic site values
 * from Z and the site class, then fills mts_nom with one thickness per course from the one-foot
 * formula. Reading DesignReport drives the rest. It calls GetShellCompressionStresses, which calls
 * GetMrwVrw, which runs GetMrwVrwForRwi and leaves the impulsive and convective results in shared
 * fields that the report then prints. DesignReport changes mts_nom in place, and that changes the
 * shell weight, Xs, the annular plate size and every later read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace apitankmain
{
    public class API650Tank
    {
        UnitType mUnitType;

        /// <summary>
        /// Geometry is in metres (mHt is the height, mDt the diameter) and thicknesses are in
        /// millimetres. DbyH is fixed in the constructor as mDt / mHt and is not updated
        /// afterwards.
        /// </summary>
        double mMrw, mVrw, mfy, mfu, mHt, mDt, mtmin, mGs, mQ, mI, mstrakeht, mWr, DbyH;
        /// <summary>
        /// Holds the nominal shell thickness per course in mm, with index 0 as the bottom course.
        /// It has mnlayers entries once GetOneFootMethodThickness has run, and DesignReport raises
        /// them in place.
        /// </summary>
        List<double> mts_nom; 
        /// <summary>
        /// Liquid weight is the cross-section area times the height times the water unit weight
        /// (N/m³) times mGs. Example: D = 10, H = 10 and G = 1 give 785.4 m³ × 9806.65 ≈ 7.70e6 N.
        /// </summary>
        public double mWp { 
            get 
            {
                return Math.PI * mDt * mDt / 4 * mHt * wwater * mGs;
            } 
        }
        /// <summary>
        /// mRwc is fixed at 2 for the convective part. mRwi is overwritten by every GetMrwVrwForRwi
        /// call, so it holds the value from whichever call ran last.
        /// </summary>
        double mZ, mCA, mAv, mGe, mJ, mRwi, mRwc = 2;
        int mnlayers;
        /// <summary>
        /// These are unit weights in N/m³ for water and steel. Shell weight uses the thickness in
        /// mm divided by 1000.
        /// </summary>
        private double wwater = 9806.65, wsteel = 77000;
        /// <summary>
        /// The constructor and GetMrwVrwForRwi write these seismic intermediates, and DesignReport
        /// reads them back. Their values match the chosen anchorage case only after GetMrwVrw has
        /// run.
        /// </summary>
        private double mfa, mFc, mWi, mWc, mXi, mXc, mSs, mS1, mFv, mFa, mSo, mSd1, mSds, mAi, mAc, mKs, mTc, mTs, mTL;

        /// <summary>
        /// Gives the annular bottom plate thickness in mm. A row of mAnnularPlateThicknesses is
        /// picked from the bottom course thickness less corrosion, and a column from the larger of
        /// two shell stresses. Corrosion is then added, and the result is bounded below by the
        /// user's input and above by the bottom course thickness.
        /// </summary>
        private MyDouble ta_nominal
        {
            get {
                double tsn = mts_nom[0] - mCA;
                // The product case divides by the corroded thickness and scales by specific
                // gravity. The hydrotest case on the next line uses the full nominal thickness and
                // no gravity factor.
                double productStress = 4.9 * mDt * (mHt - 0.3) / tsn * mGs;
                double hydrotestStress = 4.9 * mDt * (mHt - 0.3) / (mts_nom[0]);

                var maxStress = Math.Max(productStress, hydrotestStress);

              

                double tP;
                int thicknessRow;

                 
                // Thickness bands above 40, 32, 25 and 19 pick rows 4 to 1, and 19 or less picks
                // row 0. Example: tsn = 22 gives row 1.
                if (tsn > 40)
                    thicknessRow = 4;
                else if (tsn > 32)
                    thicknessRow = 3;
                else if (tsn > 25)
                    thicknessRow = 2;
                else if (tsn > 19)
                    thicknessRow = 1;
                else
                    thicknessRow = 0;

                // Stress bands above 220, 210 and 190 pick columns 3 to 1. Example: row 1 with
                // maxStress = 200 gives column 1, so tP = 7. With mCA = 2 that becomes 9 before
                // clamping.
                if (maxStress > 220)
                    tP = mAnnularPlateThicknesses[thicknessRow, 3];
                else if (maxStress > 210)
                    tP = mAnnularPlateThicknesses[thicknessRow, 2];
                else if (maxStress > 190)
                    tP = mAnnularPlateThicknesses[thicknessRow, 1];
                else
                    tP = mAnnularPlateThicknesses[thicknessRow, 0];

                // The lower bound is _tannular_input_nom and the upper bound is mts_nom[0]. The
                // upper bound is applied last, so it wins if the two cross.
                return new MyDouble(Math.Min(Math.Max(_tannular_input_nom,(tP + mCA)), mts_nom[0]),Unit.mm);
            } 
        }

        /// <summary>
        /// Gives the annulus width in metres. L1 comes from the corroded annular thickness, the
        /// yield stress and the effective gravity. It is raised to at least 0.45 and then capped at
        /// 0.035 × diameter. Because the cap applies last, a 10 m tank gets 0.35 m even though that
        /// is below 0.45.
        /// </summary>
        private MyDouble mLannulus
        {
            get
            {
                var tsFinal = ta_nominal.v - mCA;
                var L1 = 0.01723 * tsFinal * Math.Sqrt(mfy / (mHt * mGe));
                var Lfinal = Math.Min(0.035 * mDt, Math.Max(L1, 0.45 ));
                return new MyDouble(Lfinal,Unit.m);
            } 
        }
        

        /// <summary>
        /// Gives the annulus hold-down force per unit length in N/m. It is the smaller of a
        /// liquid-height term and a plate-strength term, and both use the effective gravity mGe.
        /// GetMrwVrw reads it for J, and GetShellCompressionStresses reads it for fa.
        /// </summary>
        public double mWa
        {
            get {

                var tsFinal = ta_nominal.v - mCA;

                double wa1 = 201.1 * mHt * mGe * mDt;
                double wa2 = 99 * tsFinal * Math.Sqrt(mfy * mGe * mHt);

                return Math.Min(wa1, wa2);
            }
        }

        /// <summary>
        /// Gives the total shell weight in N. Every course is mstrakeht tall except the top one,
        /// which takes what is left of mHt, and each course's thickness is at least mtmin. Example:
        /// H = 10 with a strake height of 2.4 gives 5 courses, and the top course is 0.4 tall. This
        /// needs mnlayers ≥ 1 and mts_nom filled to mnlayers entries.
        /// </summary>
        double mWs
        { 
          get {
                List<double> mstrake = new List<double>();
                double ws = 0;
                for (int i = 0; i < mnlayers; i++)
                    mstrake.Add(mstrakeht);

                mstrake[mnlayers - 1] = mHt - (mnlayers - 1) * mstrakeht;

                for (int i = 0; i < mnlayers; i++)
                    ws = ws + Math.PI * mDt * mstrake[i] * Math.Max(mtmin, mts_nom[i]) / 1000 * wsteel;
                return ws;
            }
        }

        /// <summary>
        /// Gives the height of the shell's centre of gravity. Each course weight is multiplied by
        /// its mid-height, the products are summed, and the sum is divided by the same weight total
        /// that mWs computes. Lower courses are centred at strakeht × (i + 0.5), and the top course
        /// at its start plus half its own height. Example: 5 courses of 2.4 over H = 10 put the top
        /// centre at 9.6 + 0.2 = 9.8.
        /// </summary>
        double Xs
        {
            get {
                List<double> mstrake = new List<double>();
                List<double> xbar_i = new List<double>();
                double ws = 0, sum_wixbari = 0;
                double tsFinal;
                for (int i = 0; i < mnlayers; i++)
                {
                    mstrake.Add(mstrakeht);
                    xbar_i.Add(mstrakeht * (i + 0.5));
                }

                mstrake[mnlayers - 1] = mHt - (mnlayers - 1) * mstrakeht;
                xbar_i[mnlayers - 1] = mstrakeht * (mnlayers - 1) + mstrake[mnlayers - 1] / 2.0; 

                for (int i = 0; i < mnlayers; i++)
                {
                    tsFinal = Math.Max(mtmin, mts_nom[i]);
                    ws = ws + Math.PI * mDt * mstrake[i] * tsFinal / 1000 * wsteel;
                    sum_wixbari = sum_wixbari + xbar_i[i] * Math.PI * mDt * mstrake[i] * tsFinal /1000 * wsteel;

                }
                return sum_wixbari / ws;
            }
        }

        /// <summary>
        /// Does a piecewise-linear lookup. It advances i to the first knot greater than x, or stops
        /// at the last index, then interpolates between knots i−1 and i. Callers clamp x into
        /// [xx[0], xx[last]] first, so i is at least 1. Example: Xa with Yc and x = 0.6 stops at i
        /// = 2 and gives 1.2 + (1.1 − 1.2)/0.25 × 0.1 = 1.16.
        /// </summary>
        double linterp(double[] xx, double[] yy, double x)
        {
            int n = xx.Length - 1;
            int i = 0;
            while (!(x < xx[i]) && !(i > n - 1))
                i++;
            return (yy[i] - yy[i - 1]) / (xx[i] - xx[i - 1]) * (x - xx[i - 1]) + yy[i - 1];
        }



        /// <summary>
        /// Holds the result of the last GetMrwVrw call. It starts as true, and DesignReport prints
        /// it.
        /// </summary>
        bool mIsSelfAnchored = true;
        /// <summary>
        /// Order matters here. mSiteClassItemPos is set before GetFa and GetFv read it, mSds must
        /// exist before Av can be derived, and mnlayers must be set before
        /// GetOneFootMethodThickness sizes the courses. Example: Z = 0.4 gives Ss = 1.0 and S1 =
        /// 0.5.
        /// </summary>
        public API650Tank(double Ht, double Dt, double strakeht, double tmin, double CA, double Gs, double I, double fy, double fu, double Wr, double ScalingFactor, int SiteClassItemPos, double Z, double Av, UnitType unitType, double tannular)
        {
            mtmin = tmin;
            mHt = Ht;
            mDt = Dt;
            mGs = Gs;
            mI = I;
            mfy = fy;
            mfu = fu;
            mstrakeht = strakeht;
            mWr = Wr;

            DbyH = mDt / mHt;
            mQ = ScalingFactor;
            mSiteClassItemPos = SiteClassItemPos;

            mZ = Z;
            mCA = CA;

            mSs = 2.5 * mZ;
            mS1 = 1.25 * mZ;

            mFa = GetFa(mSs);
            mFv = GetFv(mS1);
            mSo = mZ;
            mSds = mQ * mFa * mSs;
            mSd1 = mQ * mFv * mS1;

            


            // An Av of exactly 0 is replaced by 0.14 × Sds. Any other value is used as given.
            if (Av == 0)
            {
                mAv = 0.14 * mSds;
            }
            else
            {
                
                mAv = Av;
            }

            // Effective specific gravity reduces Gs by the vertical acceleration. Example: Gs = 1
            // and Av = 0.25 give 0.9.
            mGe = mGs * (1 - 0.4 * mAv);
            mts_nom = new List<double>();

            mRwi = 3.5;

            mUnitType = unitType;
            _tannular_input_nom = tannular;
            // The course count rounds up, so a partial top course is counted. Example: H = 10 with
            // 2.4 m strakes gives 5 courses.
            mnlayers = ((int)Math.Ceiling(mHt / mstrakeht) );
            GetOneFootMethodThickness();
        }

        

        /// <summary>
        /// Fills mts_nom with one thickness per course using the one-foot rule. Each course takes
        /// the larger of a hydrotest thickness against fbt and a product thickness against fb
        /// scaled by mGs, both with corrosion added. Clearing the list first lets a repeat call
        /// rebuild it rather than append to it.
        /// </summary>
        public void GetOneFootMethodThickness()
        {
            double h_min = 0.3;
            double Hliq;
            double t_1ft;
            double mAllowablefb, mAllowablefbt;
            // Example: fy = 250 and fu = 400 give fb = min(166.7, 160) = 160 and fbt = min(187.5,
            // 171.4) = 171.4.
            mAllowablefb = Math.Min(2.0 / 3.0 * mfy, 0.4 * mfu);
            mAllowablefbt = Math.Min(0.75 * mfy, 3.0 / 7.0 * mfu);
            mts_nom.Clear();
            for (int i = 0; i < mnlayers; i++)
            {
                // The head for course i is measured from that course's bottom, i × strakeht above
                // the base. h_min keeps it at 0.3 or more, so the (Hliq − 0.3) term never goes
                // negative.
                Hliq = Math.Max(h_min, mHt - i * mstrakeht);
                t_1ft = Math.Max(4.9 * mDt * (Hliq - 0.3) / mAllowablefbt + mCA, 4.9 * mDt * (Hliq - 0.3) * mGs / mAllowablefb + mCA);
                mts_nom.Add(t_1ft);
            }
        }


        /// <summary>
        /// Annular plate thicknesses in mm. Rows follow the corroded bottom course thickness bands,
        /// and columns follow the shell stress bands used in ta_nominal.
        /// </summary>
        double[,] mAnnularPlateThicknesses = new double[,] {
                            { 6.0, 6.0, 7.0, 9.0 },
                            { 6.0, 7.0, 10.0, 11.0 },
                            { 6.0, 9.0, 12.0, 14.0 },
                            { 8.0, 11.0, 14.0, 17.0 },
                            { 9.0, 13.0, 16.0, 19.0 } };

        int mSiteClassItemPos;
        int mAnchorSysItemPos;
        double _tannular_input_nom;

        /// <summary>
        /// Computes the short-period site coefficient. Ss is first clamped to 0.25..1.25. Positions
        /// 0 and 1 give fixed values of 0.8 and 1.0, and positions 2 to 4 interpolate their tables.
        /// Any other position returns 0.
        /// </summary>
        public double GetFa(double tSs)
        {
            double[] Xa = new double[] { 0.25, 0.5, 0.75, 1, 1.25 };
            double[] Yc = new double[] { 1.2, 1.2, 1.1, 1.0, 1.0 };
            double[] Yd = new double[] { 1.6, 1.4, 1.2, 1.1, 1 };
            double[] Ye = new double[] { 2.5, 1.7, 1.2, 0.9, 0.9 };
            double Fa = 0;
            double tSs_new = tSs;
            if (tSs_new < 0.25)
                tSs_new = 0.25;
            else if (tSs_new > 1.25)
                tSs_new = 1.25;
            switch (mSiteClassItemPos)
            {
                case 0:
                    Fa = 0.8;
                    break;
                case 1:
                    Fa = 1;
                    break;
                case 2:
                    Fa = linterp(Xa, Yc, tSs_new);
                    break;
                case 3:
                    Fa = linterp(Xa, Yd, tSs_new);
                    break;
                case 4:
                    Fa = linterp(Xa, Ye, tSs_new);
                    break;
            }

            return Fa;
        }

        /// <summary>
        /// Uses the same scheme as GetFa for the 1-second coefficient, with S1 clamped to 0.1..0.5.
        /// Example: position 3 with S1 = 0.5 returns the last Yd value, 1.5.
        /// </summary>
        public double GetFv(double tS1)
        {

            double[] Xa = new double[] { 0.1, 0.2, 0.3, 0.4, 0.5 };
            double[] Yc = new double[] { 1.7, 1.6, 1.5, 1.4, 1.3 };
            double[] Yd = new double[] { 2.4, 2.0, 1.8, 1.6, 1.5 };
            double[] Ye = new double[] { 3.5, 3.2, 2.8, 2.4, 2.4 };
            double Fv = 0;
            double tS1_new = tS1;
            if (tS1_new < 0.1)
                tS1_new = 0.1;
            else if (tS1_new > 0.5)
                tS1_new = 0.5;
            switch (mSiteClassItemPos)
            {
                case 0:
                    Fv = 0.8;
                    break;
                case 1:
                    Fv = 1;
                    break;
                case 2:
                    Fv = linterp(Xa, Yc, tS1_new);
                    break;
                case 3:
                    Fv = linterp(Xa, Yd, tS1_new);
                    break;
                case 4:
                    Fv = linterp(Xa, Ye, tS1_new); 
                    break;
            }

            return Fv;
        }

        /// <summary>
        /// Computes the ring-wall moment and base shear for one impulsive R factor and returns
        /// {Mrw, Vrw}. It also stores every intermediate in the shared fields, so the last call
        /// decides what the report shows.
        /// </summary>
        double[] GetMrwVrwForRwi(double Rwi)
        {
            mRwi = Rwi;
            // get Wi
            if (DbyH < 1.333)
            {
                // The impulsive weight and its height switch formulas at D/H = 1.333. Below that
                // point both are linear in D/H.
                mWi = (1 - 0.218 * DbyH) * mWp;
            }
            else
            {
                mWi = (Math.Tanh(0.866 * DbyH) / (0.866 * DbyH) * mWp);
            }


            if (DbyH < 1.333)
            {
                mXi = (0.5 - 0.094 * DbyH) * mHt;
            }
            else
            {
                mXi = 0.375 * mHt;
            }


            // The convective weight depends only on D/H and mWp. Example: D/H = 1 gives tanh(3.67)
            // ≈ 0.998, so mWc ≈ 0.23 × mWp.
            mWc = mWp * (0.23 * DbyH) * Math.Tanh(3.67 / DbyH);
           
            
            mXc = mHt * (1 - (Math.Cosh(3.67 / DbyH) - 1) / (3.67 / DbyH * Math.Sinh(3.67 / DbyH)));


            
            double AiTemp1 = Math.Max(0.007, mSds * mI / mRwi);
            double AiTemp2 = Math.Max(AiTemp1, 0.5*mS1 * mI / mRwi);

            // Below S1 = 0.6, Ai is Sds × I / Rwi, but never under 0.007. From 0.6 up, the floor
            // 0.5 × S1 × I / Rwi also applies.
            if (mS1 < 0.6)
            {
                mAi = AiTemp1;
            } else
            {
                mAi = AiTemp2;
            }
            


            // The sloshing period grows with the square root of the diameter. mTs is computed only
            // for the report.
            mKs = 0.578 / Math.Sqrt(Math.Tanh(3.68*mHt / mDt));
            mTc = 1.8 * mKs * Math.Sqrt(mDt);
            mTs = mFv * mS1 / (mFa * mSs);
            
            mTL = 4.0;

            double Ke = 1.5;

            double tAc;
            // Past the long period TL = 4 s, the convective acceleration falls with 1 / Tc²
            // instead of 1 / Tc. It is then capped at Ai.
            if (mTc > mTL)
            {
                tAc = Ke * mSd1 * mTL / (mTc * mTc) * mI / mRwc;
            } else
            {
                tAc = Ke * mSd1 / mTc * mI / mRwc;
            }
            

            mAc = Math.Min(tAc, mAi);

            double tMrw, tVrw;

            // Combines the impulsive part (liquid, shell at Xs, roof at the top) and the
            // convective part as the square root of the sum of squares. Each call re-reads mWs and
            // Xs, which rebuild their course lists from mts_nom.
            tMrw = (Math.Sqrt(Math.Pow(mAi * (mWi * mXi + mWs * Xs + mWr * mHt), 2) + Math.Pow(mAc * (mWc * mXc), 2)));

            tVrw = Math.Sqrt(Math.Pow(mAi * (mWi + mWs + mWr), 2) + Math.Pow(mAc * mWc, 2));
            return new double[] { tMrw, tVrw };
        }
        /// <summary>
        /// Runs the self-anchored case (Rwi 3.5) and the anchored case (Rwi 4.0), then compares the
        /// self-anchored J = Mrw / (D² (wt + Wa)) against 1.54. The second call leaves the Rwi 4.0
        /// intermediates in the fields. The self-anchored branch therefore recomputes the 3.5 case
        /// to restore them before the report reads them.
        /// </summary>
        double[] GetMrwVrw()
        {
            var tMrwVrwSelfAnchored = GetMrwVrwForRwi(3.5);
            var tMrwVrwAnchored = GetMrwVrwForRwi(4.0);
            // Gives the shell and roof weight per metre of circumference, reduced by the vertical
            // acceleration.
            double ws = ((mWs + mWr) / (Math.PI * mDt) * (1 - mAv * 0.4));
            double jSelfAnchored = tMrwVrwSelfAnchored[0] / (Math.Pow(mDt, 2) * (ws + mWa) );
            double jAnchored = tMrwVrwAnchored[0] / (Math.Pow(mDt, 2) * (ws + mWa) );

            if (jSelfAnchored > 1.54)
            {
                mIsSelfAnchored = false;
                mJ = jAnchored;
                return tMrwVrwAnchored;
            } else
            {
                GetMrwVrwForRwi(3.5);
                mIsSelfAnchored = true;
                mJ = jSelfAnchored;
                return tMrwVrwSelfAnchored;
            }

        }


        /// <summary>
        /// Returns {fa, Fc}: the maximum longitudinal shell compression and its allowable, both
        /// based on the bottom course thickness less corrosion. It first re-runs GetMrwVrw, which
        /// refreshes mJ and mIsSelfAnchored.
        /// </summary>
        double[] GetShellCompressionStresses()
        {
            mMrw = GetMrwVrw()[0];

            var tWt = ((mWs + mWr) / (Math.PI * mDt));

            var tVsEqn = tWt * (1 + 0.4 * mAv) + 1.273 * mMrw / Math.Pow(mDt, 2);

            var tts = mts_nom[0] - mCA;
            double fa;

            // When J is outside 0.785..1.54, the direct formula is used. Between those limits, the
            // formula works through Wa and J.
            if (mJ < 0.785 || mJ > 1.54)
            {


                fa = tVsEqn / (1000 * tts);

            }
            else
            {
                fa = (((tWt * (1 + 0.4 * mAv) + mWa) / (0.607 - 0.18667 * Math.Pow(mJ, 2.3)) - mWa) / (1000 * tts));
            }
            double Fc;
            // The term G H D² / t² selects the allowable. Below 44, Fc is the smaller of 0.5 fy
            // and a thickness-plus-head expression; otherwise it is 83 t / D.
            if (mGs * mHt * Math.Pow(mDt, 2) / Math.Pow(tts, 2) < 44)
            {
                Fc = Math.Min(0.5 * mfy, (83 / 2.5) * tts / mDt + 7.5 * Math.Sqrt(mGs * mHt));
            } else
            {
                Fc = 83 * tts / mDt;
            }
            return new double[] { fa, Fc };
        }

        /// <summary>
        /// Every read reruns the full design and can permanently thicken mts_nom, so two reads can
        /// return different reports.
        /// </summary>
        public string DesignReport
        {
            get {
                

                var tcompStresses = GetShellCompressionStresses();


                mfa = tcompStresses[0];
                mFc = tcompStresses[1];

                var ratio = mfa / mFc;
                



                // Adds 0.1 mm to every course and recomputes until fa / Fc ≤ 1. The added
                // thickness also raises the shell weight, Xs and the bottom course bound in
                // ta_nominal, so each pass recomputes all of them.
                while (ratio > 1.0)
                {
                    for (int i = 0; i < mnlayers; i++)
                    {
                        mts_nom[i] += 0.1;
                    }

                    tcompStresses = GetShellCompressionStresses();
                    mfa = tcompStresses[0];
                    mFc = tcompStresses[1];
                    ratio = mfa / mFc;
                }



                String strOut = "SUMMARY OF PLATE THICKNESSES\r\n";

                

                var wa = new MyDouble(mWa, Unit.N_per_m);
                var wp = new MyDouble(mWp, Unit.N);
                var wi = new MyDouble(mWi, Unit.N);
                var wc = new MyDouble(mWc, Unit.N);
                var ws = new MyDouble(mWs, Unit.N);
                var xi = new MyDouble(mXi, Unit.m);
                var xc = new MyDouble(mXc, Unit.m);
                var mrw = new MyDouble(mMrw, Unit.Nm);
                var fa = new MyDouble(mfa, Unit.MPa);
                var fc = new MyDouble(mFc, Unit.MPa);
                // This is read after the thickening loop, so it reflects the final bottom course.
                var t_ann_nom = ta_nominal;
                 
                var t_bott_nom = new MyDouble(mtmin, Unit.mm);

                List<MyDouble> t_shell_nom = new List<MyDouble>();

                for (int k = 0; k < mnlayers; k++)
                    t_shell_nom.Add(new MyDouble(Math.Max(mtmin, mts_nom[k]), Unit.mm));

                string strWa, strWp, strWi, strWc, strWs, strXi, strXc, strMrw, strfa, strFc, strLannulus, strTbottom, strTannulus;

                // SI output shows kN, m, mm and MPa. Otherwise values are converted to kips, ft,
                // in and ksi. Strakes are numbered from 0 at the bottom.
                if (mUnitType == UnitType.SI)
                {
                    strWa = wa.toUnit(Unit.kN_per_m).ToString();
                    strWp = wp.toUnit(Unit.kN).ToString();
                    strWi = wi.toUnit(Unit.kN).ToString();
                    strWc = wc.toUnit(Unit.kN).ToString();
                    strWs = ws.toUnit(Unit.kN).ToString();
                    strXi = xi.toUnit(Unit.m).ToString();
                    strXc = xc.toUnit(Unit.m).ToString();
                    strMrw = mrw.toUnit(Unit.kNm).ToString();
                    strfa = fa.ToString();
                    strFc = fc.ToString();
                    
                    
                    for (int i = 0; i < mnlayers; i++)
                        strOut += "  Strake " + i.ToString() + " = " + t_shell_nom[i].ToString() + "\r\n";

                    strLannulus = mLannulus.ToString();
                    strTbottom = t_bott_nom.ToString();
                    strTannulus = t_ann_nom.ToString();
                } else
                {
                    strWa = wa.toUnit(Unit.lbf_per_ft).ToString();
                    strWp = wp.toUnit(Unit.kip).ToString();
                    strWi = wi.toUnit(Unit.kip).ToString();
                    strWc = wc.toUnit(Unit.kip).ToString();
                    strWs = ws.toUnit(Unit.kip).ToString();
                    strXi = xi.toUnit(Unit.ft).ToString();
                    strXc = xc.toUnit(Unit.ft).ToString();
                    strMrw = mrw.toUnit(Unit.kipft).ToString();
                    strfa = fa.toUnit(Unit.ksi).ToString();
                    strFc = fc.toUnit(Unit.ksi).ToString();
                    
                    for (int i = 0; i < mnlayers; i++)
                        strOut += "  Strake " + i.ToString() + " = " + t_shell_nom[i].toUnit(Unit.@in).ToString() + "\r\n";

                    strLannulus = mLannulus.toUnit(Unit.ft).ToString();
                    strTbottom = t_bott_nom.toUnit(Unit.@in).ToString();
                    strTannulus = t_ann_nom.toUnit(Unit.@in).ToString();
                    
                }

                String strOut2 = "";

                strOut2 += "\r\n  Bottom Plates\r\n  Nominal bottom plates = " + strTbottom + "\r\n  Bottom annulus, nominal thickness = " + strTannulus + "\r\n  Bottom annulus, width = " + strLannulus + "\r\n\r\n";

                

                // Ss, S0, S1, Ai, Ac and Av are printed with a g suffix. Rwi and the other
                // intermediates come from the last GetMrwVrwForRwi call.
                string strOut3 = "\r\nSEISMIC DESIGN INFO\r\nWeight of tank content = " + strWp + "\r\nEffective impulsive weight = " + strWi + "\r\nEffective convective weight = " + strWc + "\r\nWeight of tank shell = " + strWs + "\r\nCenter of action for effective \r\n   impulsive weight = " + strXi + "\r\nCenter of action for effective \r\n   convective weight = " + strXc + "\r\nImpulsive response modification factor, Rwi = " + Util.r2str(mRwi,2) + "\r\nConvective response modification factor, Rwc = " + Util.r2str(mRwc,2) + "\r\nMapped maximum considered earthquake (MCE) spectral response accelerations (SRA)\r\n   at short periods, Ss = " + Util.r2str(mSs,3) + "g\r\nMapped MCE SRA \r\n   at zero seconds, S0 = " + Util.r2str(mSo,3) + "g\r\nMapped MCE SRA \r\n   at 1 second, S1 = " + Util.r2str(mS1,3) + "g\r\nAcceleration based site coef, Fa = " + Util.r2str(mFa,3) + "\r\nAcceleration based site coef, Fv = " + Util.r2str(mFv,3) + "\r\nConvective sloshing period, Tc (s) = " + Util.r2str(mTc,3) + "\r\n  Ts (s) = " + Util.r2str(mTs,3) + "\r\n  Ks = " + Util.r2str(mKs,3) + "\r\n  TL (s) = " + Util.r2str(mTL,3) + "\r\nImpulsive spectral acceleration \r\n   parameter Ai = " + Util.r2str(mAi,3) + "g\r\nConvective spectral acceleration \r\n   parameter Ac = " + Util.r2str(mAc,3) + "g\r\nVertical acceleration \r\n   parameter Av = " + Util.r2str(mAv,3) + "g\r\nRing wall moment, Mrw = " + strMrw + "\r\nMaximum shell compression stress = " + strfa + "\r\nAllowable shell compression stress = " + strFc + "\r\n";



                            
                            
               

                string strOut4 = "Resisting force of annulus, Wa = " + strWa + "\r\nAnchorage ratio, J = " + Util.r2str(mJ,3) + "; ";

                // The verdict comes from the GetMrwVrw run during the last pass of the thickening
                // loop.
                if (!mIsSelfAnchored)
                {
                    strOut4 += "\r\n   tank must be anchored\r\n";
                } else
                {
                    strOut4 += "\r\n   tank is self anchored";
                }

                
                
                return strOut + strOut2 + strOut3 + strOut4;

            }
        }
    }
}
