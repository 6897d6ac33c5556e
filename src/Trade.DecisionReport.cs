/*
 * Evaluates every active setup rule against one currency pair's current readings and returns the
 * decision chosen among them, together with a filled-in text report of every check. For each
 * candidate the method copies a per-setup template and runs a fixed sequence of checks: chart
 * pattern, fundamentals, major levels, today's and yesterday's pivots, RSI, stochastic, trend,
 * volume, symbol, timing, anchor, candle and per-currency global strength. Each check writes a
 * colour class and condition text into the copy, and any failure clears a pass flag. Alongside the
 * flag, the method keeps an integer running mean of selected readings and a penalty total, all
 * reset for each candidate. A passing candidate with the highest TradeStrengthWeight wins; if none
 * passes, the best-scoring near miss is recorded with no action, and the pair symbol is
 * substituted into the whole report last.
 */
namespace ValneNor
{
   public partial class Trade
   {
      /// <summary>
      /// Walks setup.ActiveSetups once, in order, and folds each candidate into one TradeDecision.
      /// The result's Action, Probability, Strength and Rule come from the winning candidate, and
      /// LogicOutput holds the report for all candidates. pairinformation supplies the readings
      /// every rule is compared against. global supplies the per-currency strengths, and account
      /// only contributes the ObeyCandle switch. The body indexes pairinformation.Currency with
      /// Substring(3, 3) unless the pair starts with one of the eight listed codes, so a shorter
      /// symbol makes Substring throw ArgumentOutOfRangeException. With ObeyCandle on, Bars must
      /// also hold an element at index 0.
      /// </summary>
      public static TradeDecision EnterTradeDetail(Setups setup, PairInformation pairinformation, GlobalMomentum global, AccountData account)
      {
         // Pass flag for the candidate under test. It starts true and is set false by any failing
         // check. No later check sets it back to true, so a single failure anywhere decides that
         // the candidate does not pass.
         bool          go = true;
         TradePosition position = TradePosition.Short;
         // Single accumulator shared by every loop pass. Later candidates compare against the
         // values an earlier candidate left here, so the order of ActiveSetups decides ties.
         TradeDecision tradedecision = new TradeDecision();

         // A placeholder rule with Action None is attached before the loop. This gives the
         // returned decision a non-null Rule even when ActiveSetups is empty or when no candidate
         // is ever recorded.
         Setup_Rules rule = new Setup_Rules();
         rule.Action = TradeAction.None;
         tradedecision.Rule = rule;

         // Action None acts as the marker for "no passing candidate stored yet". Both the pass
         // branch and the near-miss branch at the end of the loop test this marker, so it must
         // start as None.
         tradedecision.Action  = TradeAction.None;
         // Integer running mean of the readings from the checks that feed it: chart pattern, RSI,
         // stochastic, trend and volume. It is rebuilt from zero for every candidate.
         int tradepctscore     = 0;
         // Sum of penalties for the checks that failed. The near-miss branch subtracts this total
         // from tradepctscore so that a candidate with bigger misses ranks lower. It is rebuilt
         // from zero for every candidate.
         int tradescoreadjust  = 0;
         // Header of the report. Each candidate's filled section is appended to it in loop order,
         // so the output lists setups in the same order they were evaluated.
         string logictemplate  = Trade.TradeLogicTemplate();
         // Every candidate runs every check, with no early exit. A failed candidate therefore
         // still gets a complete section in the report, showing every red and green cell.
         foreach(var candidate in setup.ActiveSetups)
         {
            // All per-candidate state is reset here. Without the reset, a failure or a score from
            // the previous candidate would carry into this one.
            go                  = true;
            tradepctscore       = 0;
            tradescoreadjust    = 0;
            // Counts how many readings have entered tradepctscore so far for this candidate. It
            // serves as the weight of the old mean in each incremental update, so it must be
            // increased only after the update that uses it.
            int validationCount = 0;
            // A fresh copy of the per-setup template is taken for each candidate. String.Replace
            // returns a new string and never changes the template itself, so one candidate's
            // values cannot leak into the next one's section.
            string logic        = Trade.TradeLogicTemplate_Setup();
            logic               = logic.Replace("[SETUPNAME]", candidate.SetupName);

            //C-Pattern
            if (candidate.ChartPatternsCurrent.Use)
            {
               // In the report, Black marks a check that the rule switches on, Gray marks one it
               // leaves off, and Red and Green mark a failed or passed comparison. Every enabled
               // check follows this same scheme.
               logic = logic.Replace("[CHARTPATTERNUSE]", "True");
               logic = logic.Replace("[CHARTPATTERNUSECLASS]", "Black");

               // The chart pattern check needs the rule's pattern to equal the detected pattern
               // type exactly. Any other detected type fails the candidate.
               if (candidate.ChartPatternsCurrent.Pattern != pairinformation.Pattern.PType)
               {
                  go = false;
                  logic = logic.Replace("[CHARTPATTERNCONDITIONCLASS]", "Red");
                  logic = logic.Replace("[CHARTPATTERNCONDITION]", "Rule " + candidate.ChartPatternsCurrent.Pattern.ToString() + " ≠ Result " + pairinformation.Pattern.PType.ToString());
               }
               else
               {
                  logic = logic.Replace("[CHARTPATTERNCONDITIONCLASS]", "Green");
                  logic = logic.Replace("[CHARTPATTERNCONDITION]", "Rule " + candidate.ChartPatternsCurrent.Pattern.ToString() + " = Result " + pairinformation.Pattern.PType.ToString());
               }
               // Incremental integer mean: new = (old × count + value) / (count + 1). With
               // readings 70, 80 and 65, the steps are 70/1 = 70, then (70 + 80)/2 = 75, then (150
               // + 65)/3 = 71. Integer division truncates at each step, so the result can sit
               // slightly below the exact mean of 71.67. The pattern strength enters the mean
               // whether or not the pattern matched.
               tradepctscore = (tradepctscore * validationCount + pairinformation.Pattern.PercentStrength) / (validationCount + 1);
               validationCount += 1;
            }
            else
            {
               // A disabled check shows Gray and "-" in the report. It sets no flag, adds no
               // penalty and adds nothing to the running mean or to validationCount.
               logic = logic.Replace("[CHARTPATTERNUSECLASS]", "Gray");
               logic = logic.Replace("[CHARTPATTERNUSE]", "False");
               logic = logic.Replace("[CHARTPATTERNCONDITIONCLASS]", "Gray");
               logic = logic.Replace("[CHARTPATTERNCONDITION]", "-");
            }

            //C-Pattern NOT1
            if (candidate.ChartPatternsCurrent_Not1.Use)
            {
               logic = logic.Replace("[CHARTPATTERNNOT1USE]", "True");
               logic = logic.Replace("[CHARTPATTERNNOT1USECLASS]", "Black");
               // This NOT rule inverts the test: the candidate fails when the detected pattern
               // type equals the pattern the rule excludes.
               if (candidate.ChartPatternsCurrent_Not1.Pattern == pairinformation.Pattern.PType)
               {
                  logic = logic.Replace("[CHARTPATTERNNOT1CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[CHARTPATTERNNOT1CONDITION]", "Rule " + candidate.ChartPatternsCurrent_Not1.Pattern.ToString() + " = Result " + pairinformation.Pattern.PType.ToString());
                  go = false;
                  // The penalty is the rule strength minus the detected strength. For rule
                  // strength 60 and detected strength 40, the penalty grows by 20. If the detected
                  // strength is higher than the rule strength, the difference is negative and the
                  // adjusted near-miss score rises instead of falling.
                  tradescoreadjust += candidate.ChartPatternsCurrent_Not1.Strength - pairinformation.Pattern.PercentStrength;
               }
               else
               {
                  logic = logic.Replace("[CHARTPATTERNNOT1CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[CHARTPATTERNNOT1CONDITION]", "Rule " + candidate.ChartPatternsCurrent_Not1.Pattern.ToString() + " ≠ Result " + pairinformation.Pattern.PType.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[CHARTPATTERNNOT1USE]", "False");
               logic = logic.Replace("[CHARTPATTERNNOT1USECLASS]", "Gray");
               logic = logic.Replace("[CHARTPATTERNNOT1CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[CHARTPATTERNNOT1CONDITION]", "-");
            }


            //C-Pattern NOT2
            if (candidate.ChartPatternsCurrent_Not2.Use)
            {
               logic = logic.Replace("[CHARTPATTERNNOT2USE]", "True");
               logic = logic.Replace("[CHARTPATTERNNOT2USECLASS]", "Black");
               // The second exclusion works like the first, with its own placeholders. If both
               // exclusions match the same detected type, both penalties are added.
               if (candidate.ChartPatternsCurrent_Not2.Pattern == pairinformation.Pattern.PType)
               {
                  logic = logic.Replace("[CHARTPATTERNNOT2CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[CHARTPATTERNNOT2CONDITION]", "Rule " + candidate.ChartPatternsCurrent_Not2.Pattern.ToString() + " = Result " + pairinformation.Pattern.PType.ToString());
                  go = false;
                  tradescoreadjust += candidate.ChartPatternsCurrent_Not2.Strength - pairinformation.Pattern.PercentStrength;
               }
               else
               {
                  logic = logic.Replace("[CHARTPATTERNNOT2CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[CHARTPATTERNNOT2CONDITION]", "Rule " + candidate.ChartPatternsCurrent_Not2.Pattern.ToString() + " ≠ Result " + pairinformation.Pattern.PType.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[CHARTPATTERNNOT2USE]", "False");
               logic = logic.Replace("[CHARTPATTERNNOT2USECLASS]", "Gray");
               logic = logic.Replace("[CHARTPATTERNNOT2CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[CHARTPATTERNNOT2CONDITION]", "-");
            }

            //Fundamental
            if (candidate.Fundamentals.Use)
            {
               // The Fundamentals block needs the order side and the news direction to agree: Long
               // with Bull, or Short with Bear. Every other combination falls to the final else
               // branch and fails the candidate.
               logic = logic.Replace("[FUNDAMENTALUSE]", "True");
               logic = logic.Replace("[FUNDAMENTALUSECLASS]", "Black");

               if (candidate.OrderType == TradePosition.Long && pairinformation.Fundamentals.ChartDirection == Direction.Bull)
               {
                  logic = logic.Replace("FUNDAMENTALCONDITIONCLASS]", "Green");
                  logic = logic.Replace("[FUNDAMENTALCONDITION]", "Rule Long Order = Bullish News");

                  // Failure needs both readings to fall short, because the two comparisons are
                  // joined by &&. With rule probability 60 and strength 50, a result of
                  // probability 55 and strength 70 still passes. Only a result such as 55 and 40,
                  // below both thresholds, turns the cell Red.
                  if (pairinformation.Fundamentals.Probability < candidate.Fundamentals.Probability && pairinformation.Fundamentals.Strength < candidate.Fundamentals.Strength)
                  {
                     logic = logic.Replace("[FUNDAMENTALSTRENGTHCLASS]", "Red");
                     logic = logic.Replace("[FUNDAMENTALSTRENGTH]", "Rule Probability " + candidate.Fundamentals.Probability + " and Strength " + candidate.Fundamentals.Strength
                        + " do not meet Result Probability " + pairinformation.Fundamentals.Probability + " and Strength " + pairinformation.Fundamentals.Strength);
                     go = false;

                  }
                  else
                  {
                     logic = logic.Replace("[FUNDAMENTALSTRENGTHCLASS]", "Green");
                     logic = logic.Replace("[FUNDAMENTALSTRENGTH]", "Rule Probability " + candidate.Fundamentals.Probability + " and Strength " + candidate.Fundamentals.Strength
                        + " meet Result Probability " + pairinformation.Fundamentals.Probability + " and Strength " + pairinformation.Fundamentals.Strength);
                  }
               }
               else if (candidate.OrderType == TradePosition.Short && pairinformation.Fundamentals.ChartDirection == Direction.Bear)
               {
                  logic = logic.Replace("FUNDAMENTALCONDITIONCLASS]", "Green");
                  logic = logic.Replace("[FUNDAMENTALCONDITION]", "Rule Short Order = Bearish News");
                  // The bearish case uses the same both-must-fall-short test as the bullish case,
                  // against the same rule thresholds.
                  if (pairinformation.Fundamentals.Probability < candidate.Fundamentals.Probability && pairinformation.Fundamentals.Strength < candidate.Fundamentals.Strength)
                  {
                     logic = logic.Replace("[FUNDAMENTALSTRENGTHCLASS]", "Red");
                     logic = logic.Replace("[FUNDAMENTALSTRENGTH]", "Rule Probability " + candidate.Fundamentals.Probability + " and Strength " + candidate.Fundamentals.Strength
                        + " do not meet Result Probability " + pairinformation.Fundamentals.Probability + " and Strength " + pairinformation.Fundamentals.Strength);
                     go = false;

                  }
                  else
                  {
                     logic = logic.Replace("[FUNDAMENTALSTRENGTHCLASS]", "Green");
                     logic = logic.Replace("[FUNDAMENTALSTRENGTH]", "Rule Probability " + candidate.Fundamentals.Probability + " and Strength " + candidate.Fundamentals.Strength
                        + " meet Result Probability " + pairinformation.Fundamentals.Probability + " and Strength " + pairinformation.Fundamentals.Strength);
                  }
               }
               else
               {
                  // When the directions disagree, the strength comparison is never made. Its cell
                  // is filled Gray with "-" so that no placeholder is left in the section.
                  go = false;
                  logic = logic.Replace("FUNDAMENTALCONDITIONCLASS]", "Red");
                  logic = logic.Replace("[FUNDAMENTALCONDITION]", "Rule " + candidate.OrderType.ToString() + " does not agree with " + pairinformation.Fundamentals.ChartDirection.ToString());
                  logic = logic.Replace("[FUNDAMENTALSTRENGTHCLASS]", "Gray");
                  logic = logic.Replace("[FUNDAMENTALSTRENGTH]", "-");

               }
            }
            else
            {
               logic = logic.Replace("[FUNDAMENTALUSE]", "False");
               logic = logic.Replace("[FUNDAMENTALUSECLASS]", "Gray");
               logic = logic.Replace("FUNDAMENTALCONDITIONCLASS]", "Gray");
               logic = logic.Replace("[FUNDAMENTALCONDITION]", "-");
               logic = logic.Replace("[FUNDAMENTALSTRENGTHCLASS]", "Gray");
               logic = logic.Replace("[FUNDAMENTALSTRENGTH]", "-");
            }

            //Fundamental NOT
            if (candidate.Fundamentals_Not1.Use)
            {
               logic = logic.Replace("[FUNDAMENTALNOTUSE]", "True");
               logic = logic.Replace("[FUNDAMENTALNOTUSECLASS]", "Black");
               // The fundamental exclusion looks for news running against the order: a Long order
               // with Bear news here, or a Short order with Bull news below.
               if (candidate.OrderType == TradePosition.Long && pairinformation.Fundamentals.ChartDirection == Direction.Bear)
               {
                  logic = logic.Replace("FUNDAMENTALNOTCONDITIONCLASS]", "Black");
                  logic = logic.Replace("[FUNDAMENTALNOTCONDITION]", "Rule Long Order = Bearish News");

                  // This test is the mirror of the positive check. The candidate fails only when
                  // the news probability and the news strength both exceed the exclusion
                  // thresholds. With thresholds of 50 and 50, a result of 70 and 40 passes, while
                  // 70 and 60 fails.
                  if (pairinformation.Fundamentals.Probability > candidate.Fundamentals_Not1.Probability && pairinformation.Fundamentals.Strength > candidate.Fundamentals_Not1.Strength)
                  {
                     logic = logic.Replace("[FUNDAMENTALNOTSTRENGTHCLASS]", "Red");
                     logic = logic.Replace("[FUNDAMENTALNOTSTRENGTH]", "Rule Probability " + candidate.Fundamentals_Not1.Probability + " and Strength " + candidate.Fundamentals_Not1.Strength
                        + " meet Result Probability " + pairinformation.Fundamentals.Probability + " and Strength " + pairinformation.Fundamentals.Strength);
                     go = false;

                  }
                  else
                  {
                     logic = logic.Replace("[FUNDAMENTALNOTSTRENGTHCLASS]", "Green");
                     logic = logic.Replace("[FUNDAMENTALNOTSTRENGTH]", "Rule Probability " + candidate.Fundamentals_Not1.Probability + " and Strength " + candidate.Fundamentals_Not1.Strength
                        + " do not meet Result Probability " + pairinformation.Fundamentals.Probability + " and Strength " + pairinformation.Fundamentals.Strength);
                  }
               }
               else if (candidate.OrderType == TradePosition.Short && pairinformation.Fundamentals.ChartDirection == Direction.Bull)
               {
                  logic = logic.Replace("FUNDAMENTALNOTCONDITIONCLASS]", "Black");
                  logic = logic.Replace("[FUNDAMENTALNOTCONDITION]", "Rule Long Short = Bullish News");
                  // The Short order facing Bull news is judged with the same both-must-exceed test
                  // as the Long order facing Bear news.
                  if (pairinformation.Fundamentals.Probability > candidate.Fundamentals_Not1.Probability && pairinformation.Fundamentals.Strength > candidate.Fundamentals_Not1.Strength)
                  {
                     logic = logic.Replace("[FUNDAMENTALNOTSTRENGTHCLASS]", "Red");
                     logic = logic.Replace("[FUNDAMENTALNOTSTRENGTH]", "Rule Probability " + candidate.Fundamentals_Not1.Probability + " and Strength " + candidate.Fundamentals_Not1.Strength
                        + " meet Result Probability " + pairinformation.Fundamentals.Probability + " and Strength " + pairinformation.Fundamentals.Strength);
                     go = false;

                  }
                  else
                  {
                     logic = logic.Replace("[FUNDAMENTALNOTSTRENGTHCLASS]", "Green");
                     logic = logic.Replace("[FUNDAMENTALNOTSTRENGTH]", "Rule Probability " + candidate.Fundamentals_Not1.Probability + " and Strength " + candidate.Fundamentals_Not1.Strength
                        + " do not meet Result Probability " + pairinformation.Fundamentals.Probability + " and Strength " + pairinformation.Fundamentals.Strength);
                  }

               }
               else
               {
                  // When the news does not oppose the order side, the exclusion cannot apply. The
                  // condition is shown Green, and the strength cell is left Gray.
                  logic = logic.Replace("FUNDAMENTALNOTCONDITIONCLASS]", "Green");
                  logic = logic.Replace("[FUNDAMENTALNOTCONDITION]", "Rule " + candidate.OrderType.ToString() + " ≠ " + pairinformation.Fundamentals.ChartDirection.ToString());
                  logic = logic.Replace("[FUNDAMENTALNOTSTRENGTHCLASS]", "Gray");
                  logic = logic.Replace("[FUNDAMENTALNOTSTRENGTH]", "-");
               }
            }
            else
            {
               logic = logic.Replace("[FUNDAMENTALNOTUSE]", "False");
               logic = logic.Replace("[FUNDAMENTALNOTUSECLASS]", "Gray");
               logic = logic.Replace("FUNDAMENTALNOTCONDITIONCLASS]", "Gray");
               logic = logic.Replace("[FUNDAMENTALNOTCONDITION]", "-");
               logic = logic.Replace("[FUNDAMENTALNOTSTRENGTHCLASS]", "Gray");
               logic = logic.Replace("[FUNDAMENTALNOTSTRENGTH]", "-");
            }

            //Major
            if (candidate.MajorLevels.Use)
            {
               logic = logic.Replace("[MAJORUSE]", "True");
               logic = logic.Replace("[MAJORCLASS]", "Black");
               // The major-level check requires the condition the rule names to equal the
               // condition read from MajorPsyLevels.
               if (candidate.MajorLevels.Condition != pairinformation.MajorPsyLevels.Condition)
               {
                  logic = logic.Replace("[MAJORCONDITIONCLASS]", "Red");
                  logic = logic.Replace("[MAJORCONDITION]", "Rule " + candidate.MajorLevels.Condition.ToString() + " ≠ Result " + pairinformation.MajorPsyLevels.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[MAJORCONDITIONCLASS]", "Green");
                  logic = logic.Replace("[MAJORCONDITION]", "Rule " + candidate.MajorLevels.Condition.ToString() + " = Result " + pairinformation.MajorPsyLevels.Condition.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[MAJORUSE]", "False");
               logic = logic.Replace("[MAJORCLASS]", "Gray");
               logic = logic.Replace("[MAJORCONDITIONCLASS]", "Gray");
               logic = logic.Replace("[MAJORCONDITION]", "-");
            }

            //Major Mid Point
            if (candidate.MajorLevelsMidPoint.Use)
            {
               logic = logic.Replace("[MAJORMIDUSE]", "True");
               logic = logic.Replace("[MAJORMIDCLASS]", "Black");
               // The midpoint check compares the rule's Strength with MidRangePct, and the order
               // side decides which direction fails. MidRangePct is shown with one decimal place
               // through "F1".
               if (candidate.OrderType == TradePosition.Long)
               {
                  // A Long order fails when the rule's Strength is greater than MidRangePct. For
                  // example, rule 40 against 35.2 fails, while rule 30 against 35.2 passes, and
                  // equal values pass.
                  if (candidate.MajorLevelsMidPoint.Strength > pairinformation.MajorPsyLevels.MidRangePct)
                  {
                     logic = logic.Replace("[MAJORMIDCONDITIONCLASS]", "Red");
                     logic = logic.Replace("[MAJORMIDCONDITION]", "Rule " + candidate.MajorLevelsMidPoint.Strength + " > Result " + pairinformation.MajorPsyLevels.MidRangePct.ToString("F1"));
                     go = false;
                  }
                  else
                  {
                     logic = logic.Replace("[MAJORMIDCONDITIONCLASS]", "Green");
                     logic = logic.Replace("[MAJORMIDCONDITION]", "Rule " + candidate.MajorLevelsMidPoint.Strength + " <= Result " + pairinformation.MajorPsyLevels.MidRangePct.ToString("F1"));
                  }
               }
               else
               {
                  // Any order that is not Long takes this branch and is judged the other way
                  // round: it fails when the rule's Strength is below MidRangePct. For example,
                  // rule 30 against 35.2 fails.
                  if (candidate.MajorLevelsMidPoint.Strength < pairinformation.MajorPsyLevels.MidRangePct)
                  {
                     logic = logic.Replace("[MAJORMIDCONDITIONCLASS]", "Red");
                     logic = logic.Replace("[MAJORMIDCONDITION]", "Rule " + candidate.MajorLevelsMidPoint.Strength + " < Result " + pairinformation.MajorPsyLevels.MidRangePct.ToString("F1"));
                     go = false;
                  }
                  else
                  {
                     logic = logic.Replace("[MAJORMIDCONDITIONCLASS]", "Green");
                     logic = logic.Replace("[MAJORMIDCONDITION]", "Rule " + candidate.MajorLevelsMidPoint.Strength + " >= Result " + pairinformation.MajorPsyLevels.MidRangePct.ToString("F1"));
                  }
               }
            }
            else
            {
               logic = logic.Replace("[MAJORMIDUSE]", "False");
               logic = logic.Replace("[MAJORMIDCLASS]", "Gray");
               logic = logic.Replace("[MAJORMIDCONDITIONCLASS]", "Gray");
               logic = logic.Replace("[MAJORMIDCONDITION]", "-");
            }

            //Major NOT1
            if (candidate.MajorLevels_Not1.Use)
            {
               logic = logic.Replace("[MAJORNOT1USE]", "True");
               logic = logic.Replace("[MAJORNOT1CLASS]", "Black");
               // The major-level exclusions fail the candidate when the current condition equals
               // the excluded one. With three exclusions, a match on any one of them is enough to
               // fail.
               if (candidate.MajorLevels_Not1.Condition == pairinformation.MajorPsyLevels.Condition)
               {
                  logic = logic.Replace("[MAJORNOT1CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[MAJORNOT1CONDITION]", "Rule " + candidate.MajorLevels_Not1.Condition.ToString() + " = " + pairinformation.MajorPsyLevels.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[MAJORNOT1CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[MAJORNOT1CONDITION]", "Rule " + candidate.MajorLevels_Not1.Condition.ToString() + " ≠ " + pairinformation.MajorPsyLevels.Condition.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[MAJORNOT1USE]", "False");
               logic = logic.Replace("[MAJORNOT1CLASS]", "Gray");
               logic = logic.Replace("[MAJORNOT1CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[MAJORNOT1CONDITION]", "-");
            }

            //Major NOT2
            if (candidate.MajorLevels_Not2.Use)
            {
               logic = logic.Replace("[MAJORNOT2USE]", "True");
               logic = logic.Replace("[MAJORNOT2CLASS]", "Black");
               // The second major exclusion works the same as the first. Two exclusions naming the
               // same condition both show Red.
               if (candidate.MajorLevels_Not2.Condition == pairinformation.MajorPsyLevels.Condition)
               {
                  logic = logic.Replace("[MAJORNOT2CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[MAJORNOT2CONDITION]", "Rule " + candidate.MajorLevels_Not2.Condition.ToString() + " = " + pairinformation.MajorPsyLevels.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[MAJORNOT2CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[MAJORNOT2CONDITION]", "Rule " + candidate.MajorLevels_Not2.Condition.ToString() + " ≠ " + pairinformation.MajorPsyLevels.Condition.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[MAJORNOT2USE]", "False");
               logic = logic.Replace("[MAJORNOT2CLASS]", "Gray");
               logic = logic.Replace("[MAJORNOT2CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[MAJORNOT2CONDITION]", "-");
            }

            //Major NOT3
            if (candidate.MajorLevels_Not3.Use)
            {
               logic = logic.Replace("[MAJORNOT3USE]", "True");
               logic = logic.Replace("[MAJORNOT3CLASS]", "Black");
               // The third major exclusion is the last of the three. None of the exclusions adds
               // to the penalty total or to the running mean.
               if (candidate.MajorLevels_Not3.Condition == pairinformation.MajorPsyLevels.Condition)
               {
                  logic = logic.Replace("[MAJORNOT3CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[MAJORNOT3CONDITION]", "Rule " + candidate.MajorLevels_Not3.Condition.ToString() + " = " + pairinformation.MajorPsyLevels.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[MAJORNOT3CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[MAJORNOT3CONDITION]", "Rule " + candidate.MajorLevels_Not3.Condition.ToString() + " ≠ " + pairinformation.MajorPsyLevels.Condition.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[MAJORNOT3USE]", "False");
               logic = logic.Replace("[MAJORNOT3CLASS]", "Gray");
               logic = logic.Replace("[MAJORNOT3CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[MAJORNOT3CONDITION]", "-");
            }

            //TodayPivots
            if (candidate.TodayPivots.Use)
            {
               logic = logic.Replace("[PIVOTUSE]", "True");
               logic = logic.Replace("[PIVOTCLASS]", "Black");
               // Today's pivot rules are checked against pairinformation.CurrentSR, while
               // yesterday's are checked against pairinformation.Pivots.
               if (candidate.TodayPivots.Condition != pairinformation.CurrentSR.Condition)
               {
                  logic = logic.Replace("[PIVOTCONDITIONCLASS]", "Red");
                  logic = logic.Replace("[PIVOTCONDITION]", "Rule " + candidate.TodayPivots.Condition.ToString() + " ≠ Result " + pairinformation.CurrentSR.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[PIVOTCONDITIONCLASS]", "Green");
                  logic = logic.Replace("[PIVOTCONDITION]", "Rule " + candidate.TodayPivots.Condition.ToString() + " = Result " + pairinformation.CurrentSR.Condition.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[PIVOTUSE]", "False");
               logic = logic.Replace("[PIVOTCLASS]", "Gray");
               logic = logic.Replace("[PIVOTCONDITIONCLASS]", "Gray");
               logic = logic.Replace("[PIVOTCONDITION]", "-");
            }

            //TodayPivots MID
            if (candidate.TodayPivotsMidPoint.Use)
            {
               logic = logic.Replace("[PIVOTMIDUSE]", "True");
               logic = logic.Replace("[PIVOTMIDCLASS]", "Black");
               // The pivot midpoint uses the same side-dependent test as the major midpoint, but
               // against CurrentSR.MidRangePct. Long fails above it, and every other order fails
               // below it.
               if (candidate.OrderType == TradePosition.Long)
               {
                  if (candidate.TodayPivotsMidPoint.Strength > pairinformation.CurrentSR.MidRangePct)
                  {
                     logic = logic.Replace("[PIVOTMIDCONDITIONCLASS]", "Red");
                     logic = logic.Replace("[PIVOTMIDCONDITION]", "Rule " + candidate.TodayPivotsMidPoint.Strength + " > Result " + pairinformation.CurrentSR.MidRangePct.ToString("F1"));
                     go = false;
                  }
                  else
                  {
                     logic = logic.Replace("[PIVOTMIDCONDITIONCLASS]", "Green");
                     logic = logic.Replace("[PIVOTMIDCONDITION]", "Rule " + candidate.TodayPivotsMidPoint.Strength + " <= Result " + pairinformation.CurrentSR.MidRangePct.ToString("F1"));
                  }
               }
               else
               {
                  if (candidate.TodayPivotsMidPoint.Strength < pairinformation.CurrentSR.MidRangePct)
                  {
                     logic = logic.Replace("[PIVOTMIDCONDITIONCLASS]", "Red");
                     logic = logic.Replace("[PIVOTMIDCONDITION]", "Rule " + candidate.TodayPivotsMidPoint.Strength + " < Result " + pairinformation.CurrentSR.MidRangePct.ToString("F1"));
                     go = false;
                  }
                  else
                  {
                     logic = logic.Replace("[PIVOTMIDCONDITIONCLASS]", "Green");
                     logic = logic.Replace("[PIVOTMIDCONDITION]", "Rule " + candidate.TodayPivotsMidPoint.Strength + " >= Result " + pairinformation.CurrentSR.MidRangePct.ToString("F1"));
                  }
               }
            }
            else
            {
               logic = logic.Replace("[PIVOTMIDUSE]", "False");
               logic = logic.Replace("[PIVOTMIDCLASS]", "Gray");
               logic = logic.Replace("[PIVOTMIDCONDITIONCLASS]", "Gray");
               logic = logic.Replace("[PIVOTMIDCONDITION]", "-");
            }


            //TodayPivots NOT1
            if (candidate.TodayPivots_Not1.Use)
            {
               logic = logic.Replace("[PIVOTNOT1USE]", "True");
               logic = logic.Replace("[PIVOTNOT1CLASS]", "Black");
               // Today's pivot exclusions fail on equality with CurrentSR.Condition, in the same
               // way as the major exclusions.
               if (candidate.TodayPivots_Not1.Condition == pairinformation.CurrentSR.Condition)
               {
                  logic = logic.Replace("[PIVOTNOT1CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[PIVOTNOT1CONDITION]", "Rule " + candidate.TodayPivots_Not1.Condition.ToString() + " = " + pairinformation.CurrentSR.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[PIVOTNOT1CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[PIVOTNOT1CONDITION]", "Rule " + candidate.TodayPivots_Not1.Condition.ToString() + " ≠ " + pairinformation.CurrentSR.Condition.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[PIVOTNOT1USE]", "False");
               logic = logic.Replace("[PIVOTNOT1CLASS]", "Gray");
               logic = logic.Replace("[PIVOTNOT1CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[PIVOTNOT1CONDITION]", "-");
            }

            //TodayPivots NOT2
            if (candidate.TodayPivots_Not2.Use)
            {
               logic = logic.Replace("[PIVOTNOT2USE]", "True");
               logic = logic.Replace("[PIVOTNOT2CLASS]", "Black");
               // The second pivot exclusion matches the first in logic, with its own placeholders.
               if (candidate.TodayPivots_Not2.Condition == pairinformation.CurrentSR.Condition)
               {
                  logic = logic.Replace("[PIVOTNOT2CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[PIVOTNOT2CONDITION]", "Rule " + candidate.TodayPivots_Not2.Condition.ToString() + " = " + pairinformation.CurrentSR.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[PIVOTNOT2CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[PIVOTNOT2CONDITION]", "Rule " + candidate.TodayPivots_Not2.Condition.ToString() + " ≠ " + pairinformation.CurrentSR.Condition.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[PIVOTNOT2USE]", "False");
               logic = logic.Replace("[PIVOTNOT2CLASS]", "Gray");
               logic = logic.Replace("[PIVOTNOT2CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[PIVOTNOT2CONDITION]", "-");
            }

            //TodayPivots NOT3
            if (candidate.TodayPivots_Not3.Use)
            {
               logic = logic.Replace("[PIVOTNOT3USE]", "True");
               logic = logic.Replace("[PIVOTNOT3CLASS]", "Black");
               // The third pivot exclusion has the same logic again.
               if (candidate.TodayPivots_Not3.Condition == pairinformation.CurrentSR.Condition)
               {
                  logic = logic.Replace("[PIVOTNOT3CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[PIVOTNOT3CONDITION]", "Rule " + candidate.TodayPivots_Not3.Condition.ToString() + " = " + pairinformation.CurrentSR.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[PIVOTNOT3CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[PIVOTNOT3CONDITION]", "Rule " + candidate.TodayPivots_Not3.Condition.ToString() + " ≠ " + pairinformation.CurrentSR.Condition.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[PIVOTNOT3USE]", "False");
               logic = logic.Replace("[PIVOTNOT3CLASS]", "Gray");
               logic = logic.Replace("[PIVOTNOT3CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[PIVOTNOT3CONDITION]", "-");
            }

            //YesterdayPivots
            if (candidate.YesterdayPivots.Use)
            {
               logic = logic.Replace("[YPIVOTUSE]", "True");
               logic = logic.Replace("[YPIVOTCLASS]", "Black");
               // The yesterday pivot rule must equal pairinformation.Pivots.Condition. This is a
               // different source from the CurrentSR reading that today's pivots use.
               if (candidate.YesterdayPivots.Condition != pairinformation.Pivots.Condition)
               {
                  logic = logic.Replace("[YPIVOTCONDITIONCLASS]", "Red");
                  logic = logic.Replace("[YPIVOTCONDITION]", "Rule " + candidate.YesterdayPivots.Condition.ToString() + " ≠ Result " + pairinformation.Pivots.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[YPIVOTCONDITIONCLASS]", "Green");
                  logic = logic.Replace("[YPIVOTCONDITION]", "Rule " + candidate.YesterdayPivots.Condition.ToString() + " = Result " + pairinformation.Pivots.Condition.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[YPIVOTUSE]", "False");
               logic = logic.Replace("[YPIVOTCLASS]", "Gray");
               logic = logic.Replace("[YPIVOTCONDITIONCLASS]", "Gray");
               logic = logic.Replace("[YPIVOTCONDITION]", "-");
            }

            //YesterdayPivots MID
            if (candidate.YesterdayPivotsMidPoint.Use)
            {
               logic = logic.Replace("[YPIVOTMIDUSE]", "True");
               logic = logic.Replace("[YPIVOTMIDCLASS]", "Black");
               // The yesterday midpoint is judged against Pivots.MidRangePct: Long fails when the
               // rule is above it, and other orders fail when the rule is below it.
               if (candidate.OrderType == TradePosition.Long)
               {
                  if (candidate.YesterdayPivotsMidPoint.Strength > pairinformation.Pivots.MidRangePct)
                  {
                     logic = logic.Replace("[YPIVOTMIDCONDITIONCLASS]", "Red");
                     logic = logic.Replace("[YPIVOTMIDCONDITION]", "Rule " + candidate.YesterdayPivotsMidPoint.Strength + " > Result " + pairinformation.Pivots.MidRangePct.ToString("F1"));
                     go = false;
                  }
                  else
                  {
                     logic = logic.Replace("[YPIVOTMIDCONDITIONCLASS]", "Green");
                     logic = logic.Replace("[YPIVOTMIDCONDITION]", "Rule " + candidate.YesterdayPivotsMidPoint.Strength + " <= Result " + pairinformation.Pivots.MidRangePct.ToString("F1"));
                  }
               }
               else
               {
                  if (candidate.YesterdayPivotsMidPoint.Strength < pairinformation.Pivots.MidRangePct)
                  {
                     logic = logic.Replace("[YPIVOTMIDCONDITIONCLASS]", "Red");
                     logic = logic.Replace("[YPIVOTMIDCONDITION]", "Rule " + candidate.YesterdayPivotsMidPoint.Strength + " < Result " + pairinformation.Pivots.MidRangePct.ToString("F1"));
                     go = false;
                  }
                  else
                  {
                     logic = logic.Replace("[YPIVOTMIDCONDITIONCLASS]", "Green");
                     logic = logic.Replace("[YPIVOTMIDCONDITION]", "Rule " + candidate.YesterdayPivotsMidPoint.Strength + " >= Result " + pairinformation.Pivots.MidRangePct.ToString("F1"));
                  }
               }
            }
            else
            {
               logic = logic.Replace("[YPIVOTMIDUSE]", "False");
               logic = logic.Replace("[YPIVOTMIDCLASS]", "Gray");
               logic = logic.Replace("[YPIVOTMIDCONDITIONCLASS]", "Gray");
               logic = logic.Replace("[YPIVOTMIDCONDITION]", "-");
            }


            //YesterdayPivots NOT1
            if (candidate.YesterdayPivots_Not1.Use)
            {
               logic = logic.Replace("[YPIVOTNOT1USE]", "True");
               logic = logic.Replace("[YPIVOTNOT1CLASS]", "Black");
               // The yesterday pivot exclusions fail when Pivots.Condition equals the excluded
               // value.
               if (candidate.YesterdayPivots_Not1.Condition == pairinformation.Pivots.Condition)
               {
                  logic = logic.Replace("[YPIVOTNOT1CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[YPIVOTNOT1CONDITION]", "Rule " + candidate.YesterdayPivots_Not1.Condition.ToString() + " = " + pairinformation.Pivots.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[YPIVOTNOT1CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[YPIVOTNOT1CONDITION]", "Rule " + candidate.YesterdayPivots_Not1.Condition.ToString() + " ≠ " + pairinformation.Pivots.Condition.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[YPIVOTNOT1USE]", "False");
               logic = logic.Replace("[YPIVOTNOT1CLASS]", "Gray");
               logic = logic.Replace("[YPIVOTNOT1CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[YPIVOTNOT1CONDITION]", "-");
            }

            //YesterdayPivots NOT2
            if (candidate.YesterdayPivots_Not2.Use)
            {
               logic = logic.Replace("[YPIVOTNOT2USE]", "True");
               logic = logic.Replace("[YPIVOTNOT2CLASS]", "Black");
               // The second yesterday exclusion mirrors the first.
               if (candidate.YesterdayPivots_Not2.Condition == pairinformation.Pivots.Condition)
               {
                  logic = logic.Replace("[YPIVOTNOT2CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[YPIVOTNOT2CONDITION]", "Rule " + candidate.YesterdayPivots_Not2.Condition.ToString() + " = " + pairinformation.Pivots.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[YPIVOTNOT2CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[YPIVOTNOT2CONDITION]", "Rule " + candidate.YesterdayPivots_Not2.Condition.ToString() + " ≠ " + pairinformation.Pivots.Condition.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[YPIVOTNOT2USE]", "False");
               logic = logic.Replace("[YPIVOTNOT2CLASS]", "Gray");
               logic = logic.Replace("[YPIVOTNOT2CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[YPIVOTNOT2CONDITION]", "-");
            }

            //YesterdayPivots NOT3
            if (candidate.YesterdayPivots_Not3.Use)
            {
               logic = logic.Replace("[YPIVOTNOT3USE]", "True");
               logic = logic.Replace("[YPIVOTNOT3CLASS]", "Black");
               // The third yesterday exclusion has the same logic.
               if (candidate.YesterdayPivots_Not3.Condition == pairinformation.Pivots.Condition)
               {
                  logic = logic.Replace("[YPIVOTNOT3CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[YPIVOTNOT3CONDITION]", "Rule " + candidate.YesterdayPivots_Not3.Condition.ToString() + " = " + pairinformation.Pivots.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[YPIVOTNOT3CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[YPIVOTNOT3CONDITION]", "Rule " + candidate.YesterdayPivots_Not3.Condition.ToString() + " ≠ " + pairinformation.Pivots.Condition.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[YPIVOTNOT3USE]", "False");
               logic = logic.Replace("[YPIVOTNOT3CLASS]", "Gray");
               logic = logic.Replace("[YPIVOTNOT3CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[YPIVOTNOT3CONDITION]", "-");
            }

            //RSI
            if (candidate.RSI.Use)
            {
               logic = logic.Replace("[RSIUSE]", "True");
               logic = logic.Replace("[RSIUSECLASS]", "Black");
               // The RSI pattern the rule asks for must equal the RSI condition that was read. The
               // strength test below is scored separately, so a candidate can fail on either one
               // or both.
               if (candidate.RSI.Pattern != pairinformation.RSI.Condition)
               {
                  logic = logic.Replace("[RSICONDITIONCLASS]", "Red");
                  logic = logic.Replace("[RSICONDITION]", "Rule " + candidate.RSI.Pattern.ToString() + " ≠ Result " + pairinformation.RSI.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[RSICONDITIONCLASS]", "Green");
                  logic = logic.Replace("[RSICONDITION]", "Rule " + candidate.RSI.Pattern.ToString() + " = Result " + pairinformation.RSI.Condition.ToString());
               }
               // The strength test uses two if/else pairs, and each pair acts only for its own
               // order side, so exactly one of them fills the strength cells for Long or Short. A
               // Long order fails when the rule strength is below the reading: rule 30 against
               // reading 45 fails, while rule 50 against 45 passes. A Short order fails when the
               // rule strength is above the reading.
               if (candidate.RSI.Strength < pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[RSISTRENGTHCLASS]", "Red");
                  logic = logic.Replace("[RSISTRENGTH]", "Rule " + candidate.RSI.Strength + " < Result " + pairinformation.RSI.PercentStrength);
                  go = false;
               }
               else if (candidate.RSI.Strength >= pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[RSISTRENGTHCLASS]", "Green");
                  logic = logic.Replace("[RSISTRENGTH]", "Rule " + candidate.RSI.Strength + " >= Result " + pairinformation.RSI.PercentStrength);
               }
               if (candidate.RSI.Strength > pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[RSISTRENGTHCLASS]", "Red");
                  logic = logic.Replace("[RSISTRENGTH]", "Rule " + candidate.RSI.Strength + " > Result " + pairinformation.RSI.PercentStrength);
                  go = false;
               }
               else if (candidate.RSI.Strength <= pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[RSISTRENGTHCLASS]", "Green");
                  logic = logic.Replace("[RSISTRENGTH]", "Rule " + candidate.RSI.Strength + " <= Result " + pairinformation.RSI.PercentStrength);
               }
               // RSI adds its PercentProbability to the mean, not its PercentStrength. It is added
               // even when the pattern or strength test failed, so passing and failing candidates
               // are averaged over the same readings.
               tradepctscore = (tradepctscore * validationCount + pairinformation.RSI.PercentProbability) / (validationCount + 1);
               validationCount += 1;
            }
            else
            {
               logic = logic.Replace("[RSIUSE]", "False");
               logic = logic.Replace("[RSIUSECLASS]", "Gray");
               logic = logic.Replace("[RSICONDITIONCLASS]", "Gray");
               logic = logic.Replace("[RSICONDITION]", "-");
               logic = logic.Replace("[RSISTRENGTHCLASS]", "Gray");
               logic = logic.Replace("[RSISTRENGTH]", "-");
            }


            //RSI NOT1
            if (candidate.RSI_Not1.Use)
            {
               logic = logic.Replace("[RSINOT1USE]", "True");
               logic = logic.Replace("[RSINOT1USECLASS]", "Black");
               // The first RSI exclusion fails when the RSI condition equals the excluded pattern.
               // Its strength comparisons run in the same direction as the positive RSI rule.
               // Neither part feeds the running mean.
               if (candidate.RSI_Not1.Pattern == pairinformation.RSI.Condition)
               {
                  logic = logic.Replace("[RSINOT1CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[RSINOT1CONDITION]", "Rule " + candidate.RSI_Not1.Pattern.ToString() + " = Result " + pairinformation.RSI.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[RSINOT1CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[RSINOT1CONDITION]", "Rule " + candidate.RSI_Not1.Pattern.ToString() + " ≠ Result " + pairinformation.RSI.Condition.ToString());
               }
               // For a Long order, a rule strength below the reading fails here too. For example,
               // rule 20 against reading 35 turns the cell Red.
               if (candidate.RSI_Not1.Strength < pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[RSINOT1STRENGTHCLASS]", "Red");
                  logic = logic.Replace("[RSINOT1STRENGTH]", "Rule " + candidate.RSI_Not1.Strength + " < Result " + pairinformation.RSI.PercentStrength);
                  go = false;
               }
               else if (candidate.RSI_Not1.Strength >= pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[RSINOT1STRENGTHCLASS]", "Green");
                  logic = logic.Replace("[RSINOT1STRENGTH]", "Rule " + candidate.RSI_Not1.Strength + " >= Result " + pairinformation.RSI.PercentStrength);
               }
               if (candidate.RSI_Not1.Strength > pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[RSINOT1STRENGTHCLASS]", "Red");
                  logic = logic.Replace("[RSINOT1STRENGTH]", "Rule " + candidate.RSI_Not1.Strength + " > Result " + pairinformation.RSI.PercentStrength);
                  go = false;
               }
               else if (candidate.RSI_Not1.Strength <= pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[RSINOT1STRENGTHCLASS]", "Green");
                  logic = logic.Replace("[RSINOT1STRENGTH]", "Rule " + candidate.RSI_Not1.Strength + " <= Result " + pairinformation.RSI.PercentStrength);
               }
            }
            else
            {
               logic = logic.Replace("[RSINOT1USE]", "False");
               logic = logic.Replace("[RSINOT1USECLASS]", "Gray");
               logic = logic.Replace("[RSINOT1CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[RSINOT1CONDITION]", "-");
               logic = logic.Replace("[RSINOT1STRENGTHCLASS]", "Gray");
               logic = logic.Replace("[RSINOT1STRENGTH]", "-");
            }

            //RSI NOT2
            if (candidate.RSI_Not2.Use)
            {
               logic = logic.Replace("[RSINOT2USE]", "True");
               logic = logic.Replace("[RSINOT2USECLASS]", "Black");
               // The second RSI exclusion repeats the first exclusion's pattern and strength tests
               // with its own placeholders.
               if (candidate.RSI_Not2.Pattern == pairinformation.RSI.Condition)
               {
                  logic = logic.Replace("[RSINOT2CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[RSINOT2CONDITION]", "Rule " + candidate.RSI_Not2.Pattern.ToString() + " = Result " + pairinformation.RSI.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[RSINOT2CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[RSINOT2CONDITION]", "Rule " + candidate.RSI_Not2.Pattern.ToString() + " ≠ Result " + pairinformation.RSI.Condition.ToString());
               }
               // The strength tests of the second exclusion follow the same side-dependent
               // direction: a Long order fails below the reading, and a Short order fails above
               // it.
               if (candidate.RSI_Not2.Strength < pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[RSINOT2STRENGTHCLASS]", "Red");
                  logic = logic.Replace("[RSINOT2STRENGTH]", "Rule " + candidate.RSI_Not2.Strength + " < Result " + pairinformation.RSI.PercentStrength);
                  go = false;
               }
               else if (candidate.RSI_Not2.Strength >= pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[RSINOT2STRENGTHCLASS]", "Green");
                  logic = logic.Replace("[RSINOT2STRENGTH]", "Rule " + candidate.RSI_Not2.Strength + " >= Result " + pairinformation.RSI.PercentStrength);
               }
               if (candidate.RSI_Not2.Strength > pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[RSINOT2STRENGTHCLASS]", "Red");
                  logic = logic.Replace("[RSINOT2STRENGTH]", "Rule " + candidate.RSI_Not2.Strength + " > Result " + pairinformation.RSI.PercentStrength);
                  go = false;
               }
               else if (candidate.RSI_Not2.Strength <= pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[RSINOT2STRENGTHCLASS]", "Green");
                  logic = logic.Replace("[RSINOT2STRENGTH]", "Rule " + candidate.RSI_Not2.Strength + " <= Result " + pairinformation.RSI.PercentStrength);
               }
            }
            else
            {
               logic = logic.Replace("[RSINOT2USE]", "False");
               logic = logic.Replace("[RSINOT2USECLASS]", "Gray");
               logic = logic.Replace("[RSINOT2CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[RSINOT2CONDITION]", "-");
               logic = logic.Replace("[RSINOT2STRENGTHCLASS]", "Gray");
               logic = logic.Replace("[RSINOT2STRENGTH]", "-");
            }

            //Stochastic
            if (candidate.Stochastic.Use)
            {
               logic = logic.Replace("[STOCHUSE]", "True");
               logic = logic.Replace("[STOCHUSECLASS]", "Black");
               // The stochastic rule is compared with pairinformation.SlowStochastic. It uses the
               // same pattern test and side-dependent strength test as RSI.
               if (candidate.Stochastic.Pattern != pairinformation.SlowStochastic.Condition)
               {
                  logic = logic.Replace("[STOCHCONDITIONCLASS]", "Red");
                  logic = logic.Replace("[STOCHCONDITION]", "Rule " + candidate.Stochastic.Pattern.ToString() + " ≠ Result " + pairinformation.SlowStochastic.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[STOCHCONDITIONCLASS]", "Green");
                  logic = logic.Replace("[STOCHCONDITION]", "Rule " + candidate.Stochastic.Pattern.ToString() + " = Result " + pairinformation.SlowStochastic.Condition.ToString());
               }
               // A Long order fails when the rule strength is below
               // SlowStochastic.PercentStrength. A Short order is handled by the pair that
               // follows.
               if (candidate.Stochastic.Strength < pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[STOCHSTRENGTHCLASS]", "Red");
                  logic = logic.Replace("[STOCHSTRENGTH]", "Rule " + candidate.Stochastic.Strength + " < Result " + pairinformation.SlowStochastic.PercentStrength);
                  go = false;
               }
               else if (candidate.Stochastic.Strength >= pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[STOCHSTRENGTHCLASS]", "Green");
                  logic = logic.Replace("[STOCHSTRENGTH]", "Rule " + candidate.Stochastic.Strength + " >= Result " + pairinformation.SlowStochastic.PercentStrength);
               }
               if (candidate.Stochastic.Strength > pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[STOCHSTRENGTHCLASS]", "Red");
                  logic = logic.Replace("[STOCHSTRENGTH]", "Rule " + candidate.Stochastic.Strength + " > Result " + pairinformation.SlowStochastic.PercentStrength);
                  go = false;
               }
               else if (candidate.Stochastic.Strength <= pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[STOCHSTRENGTHCLASS]", "Green");
                  logic = logic.Replace("[STOCHSTRENGTH]", "Rule " + candidate.Stochastic.Strength + " <= Result " + pairinformation.SlowStochastic.PercentStrength);
               }
               // The stochastic probability is added to the mean even when the stochastic check
               // failed.
               tradepctscore = (tradepctscore * validationCount + pairinformation.SlowStochastic.PercentProbability) / (validationCount + 1);
               validationCount += 1;
            }
            else
            {
               logic = logic.Replace("[STOCHUSE]", "False");
               logic = logic.Replace("[STOCHUSECLASS]", "Gray");
               logic = logic.Replace("[STOCHCONDITIONCLASS]", "Gray");
               logic = logic.Replace("[STOCHCONDITION]", "-");
               logic = logic.Replace("[STOCHSTRENGTHCLASS]", "Gray");
               logic = logic.Replace("[STOCHSTRENGTH]", "-");
            }

            //Stochastic NOT1
            if (candidate.Stochastic_Not1.Use)
            {
               logic = logic.Replace("[STOCHNOT1USE]", "True");
               logic = logic.Replace("[STOCHNOT1USECLASS]", "Black");
               // The first stochastic exclusion fails when the slow-stochastic condition matches.
               // Its strength tests are the same as the positive rule's.
               if (candidate.Stochastic_Not1.Pattern == pairinformation.SlowStochastic.Condition)
               {
                  logic = logic.Replace("[STOCHNOT1CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[STOCHNOT1CONDITION]", "Rule " + candidate.Stochastic_Not1.Pattern.ToString() + " = Result " + pairinformation.SlowStochastic.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[STOCHNOT1CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[STOCHNOT1CONDITION]", "Rule " + candidate.Stochastic_Not1.Pattern.ToString() + " ≠ Result " + pairinformation.SlowStochastic.Condition.ToString());
               }
               if (candidate.Stochastic_Not1.Strength < pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[STOCHNOT1STRENGTHCLASS]", "Red");
                  logic = logic.Replace("[STOCHNOT1STRENGTH]", "Rule " + candidate.Stochastic_Not1.Strength + " < Result " + pairinformation.SlowStochastic.PercentStrength);
                  go = false;
               }
               else if (candidate.Stochastic_Not1.Strength >= pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[STOCHNOT1STRENGTHCLASS]", "Green");
                  logic = logic.Replace("[STOCHNOT1STRENGTH]", "Rule " + candidate.Stochastic_Not1.Strength + " >= Result " + pairinformation.SlowStochastic.PercentStrength);
               }
               if (candidate.Stochastic_Not1.Strength > pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[STOCHNOT1STRENGTHCLASS]", "Red");
                  logic = logic.Replace("[STOCHNOT1STRENGTH]", "Rule " + candidate.Stochastic_Not1.Strength + " > Result " + pairinformation.SlowStochastic.PercentStrength);
                  go = false;
               }
               else if (candidate.Stochastic_Not1.Strength <= pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[STOCHNOT1STRENGTHCLASS]", "Green");
                  logic = logic.Replace("[STOCHNOT1STRENGTH]", "Rule " + candidate.Stochastic_Not1.Strength + " <= Result " + pairinformation.SlowStochastic.PercentStrength);
               }

            }
            else
            {
               logic = logic.Replace("[STOCHNOT1USE]", "False");
               logic = logic.Replace("[STOCHNOT1USECLASS]", "Gray");
               logic = logic.Replace("[STOCHNOT1CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[STOCHNOT1CONDITION]", "-");
               logic = logic.Replace("[STOCHNOT1STRENGTHCLASS]", "Gray");
               logic = logic.Replace("[STOCHNOT1STRENGTH]", "-");
            }

            //Stochastic NOT2
            if (candidate.Stochastic_Not2.Use)
            {
               logic = logic.Replace("[STOCHNOT2USE]", "True");
               logic = logic.Replace("[STOCHNOT2USECLASS]", "Black");
               // The second stochastic exclusion uses the same logic with its own placeholders.
               if (candidate.Stochastic_Not2.Pattern == pairinformation.SlowStochastic.Condition)
               {
                  logic = logic.Replace("[STOCHNOT2CONDITIONCLASS]", "Red");
                  logic = logic.Replace("[STOCHNOT2CONDITION]", "Rule " + candidate.Stochastic_Not2.Pattern.ToString() + " = Result " + pairinformation.SlowStochastic.Condition.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[STOCHNOT2CONDITIONCLASS]", "Green");
                  logic = logic.Replace("[STOCHNOT2CONDITION]", "Rule " + candidate.Stochastic_Not2.Pattern.ToString() + " ≠ Result " + pairinformation.SlowStochastic.Condition.ToString());
               }
               if (candidate.Stochastic_Not2.Strength < pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[STOCHNOT2STRENGTHCLASS]", "Red");
                  logic = logic.Replace("[STOCHNOT2STRENGTH]", "Rule " + candidate.Stochastic_Not2.Strength + " < Result " + pairinformation.SlowStochastic.PercentStrength);
                  go = false;
               }
               else if (candidate.Stochastic_Not2.Strength >= pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[STOCHNOT2STRENGTHCLASS]", "Green");
                  logic = logic.Replace("[STOCHNOT2STRENGTH]", "Rule " + candidate.Stochastic_Not2.Strength + " >= Result " + pairinformation.SlowStochastic.PercentStrength);
               }
               if (candidate.Stochastic_Not2.Strength > pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[STOCHNOT2STRENGTHCLASS]", "Red");
                  logic = logic.Replace("[STOCHNOT2STRENGTH]", "Rule " + candidate.Stochastic_Not2.Strength + " > Result " + pairinformation.SlowStochastic.PercentStrength);
                  go = false;
               }
               else if (candidate.Stochastic_Not2.Strength <= pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[STOCHNOT2STRENGTHCLASS]", "Green");
                  logic = logic.Replace("[STOCHNOT2STRENGTH]", "Rule " + candidate.Stochastic_Not2.Strength + " <= Result " + pairinformation.SlowStochastic.PercentStrength);
               }
            }
            else
            {
               logic = logic.Replace("[STOCHNOT2USE]", "False");
               logic = logic.Replace("[STOCHNOT2USECLASS]", "Gray");
               logic = logic.Replace("[STOCHNOT2CONDITIONCLASS]", "Gray");
               logic = logic.Replace("[STOCHNOT2CONDITION]", "-");
               logic = logic.Replace("[STOCHNOT2STRENGTHCLASS]", "Gray");
               logic = logic.Replace("[STOCHNOT2STRENGTH]", "-");
            }

            //Trend
            if (candidate.Trend.Use)
            {
               logic = logic.Replace("[TRENDUSE]", "True");
               logic = logic.Replace("[TRENDUSECLASS]", "Black");
               // The trend rule's pattern must equal the pattern read from pairinformation.Bands.
               if (candidate.Trend.Pattern != pairinformation.Bands.Pattern)
               {
                  logic = logic.Replace("[TRENDCONDITIONCLASS]", "Red");
                  logic = logic.Replace("[TRENDCONDITION]", "Rule " + candidate.Trend.Pattern.ToString() + " ≠ Result " + pairinformation.Bands.Pattern.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[TRENDCONDITIONCLASS]", "Green");
                  logic = logic.Replace("[TRENDCONDITION]", "Rule " + candidate.Trend.Pattern.ToString() + " = Result " + pairinformation.Bands.Pattern.ToString());
               }
               // The trend strength acts as a minimum for both order sides. A rule strength above
               // the reading fails and adds the shortfall to the penalty: rule 60 against reading
               // 45 adds 15. Because this branch only runs when the rule exceeds the reading, this
               // penalty is always positive.
               if (candidate.Trend.Strength > pairinformation.Bands.PercentStrength)
               {
                  logic = logic.Replace("[TRENDSTRENGTHCLASS]", "Red");
                  logic = logic.Replace("[TRENDSTRENGTH]", "Rule " + candidate.Trend.Strength + " > Result " + pairinformation.Bands.PercentStrength);
                  go = false;
                  tradescoreadjust += candidate.Trend.Strength - pairinformation.Bands.PercentStrength;
               }
               else
               {
                  logic = logic.Replace("[TRENDSTRENGTHCLASS]", "Green");
                  logic = logic.Replace("[TRENDSTRENGTH]", "Rule " + candidate.Trend.Strength + " <= Result " + pairinformation.Bands.PercentStrength);
               }
               // The Bands strength enters the running mean whether or not the trend checks
               // passed.
               tradepctscore = (tradepctscore * validationCount + pairinformation.Bands.PercentStrength) / (validationCount + 1);
               validationCount += 1;
            }
            else
            {
               logic = logic.Replace("[TRENDUSE]", "False");
               logic = logic.Replace("[TRENDUSECLASS]", "Gray");
               logic = logic.Replace("[TRENDCONDITIONCLASS]", "Gray");
               logic = logic.Replace("[TRENDCONDITION]", "-");
               logic = logic.Replace("[TRENDSTRENGTHCLASS]", "Gray");
               logic = logic.Replace("[TRENDSTRENGTH]", "-");
            }

            //Volume
            if (candidate.Volume.Use)
            {
               logic = logic.Replace("[VOLUMEUSE]", "True");
               logic = logic.Replace("[VOLUMEUSECLASS]", "Black");

               // The rule's Volume is a minimum for VolumePct. For example, rule 50 against a
               // reading of 35 fails and adds 15 to the penalty, while equal values pass.
               if (candidate.Volume.Volume > pairinformation.VolumePct)
               {
                  logic = logic.Replace("[VOLUMESTRENGTHCLASS]", "Red");
                  logic = logic.Replace("[VOLUMESTRENGTH]", "Rule " + candidate.Volume.Volume + " > Result " + pairinformation.VolumePct);
                  go = false;
                  tradescoreadjust += candidate.Volume.Volume - pairinformation.VolumePct;
               }
               else
               {
                  logic = logic.Replace("[VOLUMESTRENGTHCLASS]", "Green");
                  logic = logic.Replace("[VOLUMESTRENGTH]", "Rule " + candidate.Volume.Volume + " <= Result " + pairinformation.VolumePct);
               }
               // VolumePct is the last reading that can enter the running mean, so the score used
               // in the decision below covers at most five readings.
               tradepctscore = (tradepctscore * validationCount + pairinformation.VolumePct) / (validationCount + 1);
               validationCount += 1;
            }
            else
            {
               logic = logic.Replace("[VOLUMEUSE]", "False");
               logic = logic.Replace("[VOLUMEUSECLASS]", "Gray");
               logic = logic.Replace("[VOLUMESTRENGTHCLASS]", "Gray");
               logic = logic.Replace("[VOLUMESTRENGTH]", "-");
            }

            //Volume NOT1
            if (candidate.Volume_Not1.Use)
            {
               logic = logic.Replace("[VOLUMENOTUSE]", "True");
               logic = logic.Replace("[VOLUMENOTUSECLASS]", "Black");

               // The volume exclusion sets a maximum instead. The candidate fails when VolumePct
               // is above the rule value, and the excess is added as penalty: rule 40 against
               // reading 55 adds 15.
               if (candidate.Volume_Not1.Volume < pairinformation.VolumePct)
               {
                  logic = logic.Replace("[VOLUMENOTSTRENGTHCLASS]", "Red");
                  logic = logic.Replace("[VOLUMENOTSTRENGTH]", "Rule " + candidate.Volume_Not1.Volume + " < Result " + pairinformation.VolumePct);
                  go = false;
                  tradescoreadjust += pairinformation.VolumePct - candidate.Volume_Not1.Volume;
               }
               else
               {
                  logic = logic.Replace("[VOLUMENOTSTRENGTHCLASS]", "Green");
                  logic = logic.Replace("[VOLUMENOTSTRENGTH]", "Rule " + candidate.Volume_Not1.Volume + " >= Result " + pairinformation.VolumePct);
               }
            }
            else
            {
               logic = logic.Replace("[VOLUMENOTUSE]", "False");
               logic = logic.Replace("[VOLUMENOTUSECLASS]", "Gray");
               logic = logic.Replace("[VOLUMENOTSTRENGTHCLASS]", "Gray");
               logic = logic.Replace("[VOLUMENOTSTRENGTH]", "-");
            }





            //Symbol
            if (candidate.MatchCurrency.Use)
            {
               logic = logic.Replace("[SYMBOLUSE]", "True");
               logic = logic.Replace("[SYMBOLUSECLASS]", "Black");
               // The symbol rule tests for a substring with ordinal, case-sensitive
               // String.Contains. "USD" is found in "EURUSD" and in "USDJPY" alike, so the test
               // does not say which side of the pair matched.
               if (!pairinformation.Currency.Contains(candidate.MatchCurrency.Currency))
               {
                  logic = logic.Replace("[SYMBOLMATCHCLASS]", "Red");
                  logic = logic.Replace("[SYMBOLMATCH]", "Rule Match" + candidate.MatchCurrency.Currency + " Not Contained Within " + pairinformation.Currency);
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[SYMBOLMATCHCLASS]", "Green");
                  logic = logic.Replace("[SYMBOLMATCH]", "Rule Match" + candidate.MatchCurrency.Currency + " Is Contained Within " + pairinformation.Currency);
               }
            }
            else
            {
               logic = logic.Replace("[SYMBOLUSE]", "False");
               logic = logic.Replace("[SYMBOLUSECLASS]", "Gray");
               logic = logic.Replace("[SYMBOLMATCHCLASS]", "Gray");
               logic = logic.Replace("[SYMBOLMATCH]", "-");
            }

            //NotCurrency
            if (candidate.NotCurrency.Use)
            {
               logic = logic.Replace("[SYMBOLNOTUSE]", "True");
               logic = logic.Replace("[SYMBOLNOTUSECLASS]", "Black");
               // The currency exclusion fails the candidate when the excluded code appears
               // anywhere in the pair symbol.
               if (pairinformation.Currency.Contains(candidate.NotCurrency.Currency))
               {
                  logic = logic.Replace("[SYMBOLNOTMATCHCLASS]", "Red");
                  logic = logic.Replace("[SYMBOLNOTMATCH]", "Rule Match" + candidate.NotCurrency.Currency + " Is Contained Within " + pairinformation.Currency);
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[SYMBOLNOTMATCHCLASS]", "Green");
                  logic = logic.Replace("[SYMBOLNOTMATCH]", "Rule Match" + candidate.NotCurrency.Currency + " Not Contained Within " + pairinformation.Currency);
               }
            }
            else
            {
               logic = logic.Replace("[SYMBOLNOTUSE]", "False");
               logic = logic.Replace("[SYMBOLNOTUSECLASS]", "Gray");
               logic = logic.Replace("[SYMBOLNOTMATCHCLASS]", "Gray");
               logic = logic.Replace("[SYMBOLNOTMATCH]", "-");
            }


            //TimingPoint
            if (candidate.Timing.use)
            {
               logic = logic.Replace("[TIMINGUSE]", "True");
               logic = logic.Replace("[TIMINGUSECLASS]", "Black");
               // The timing rule passes only when the market's current TimePoint equals the single
               // time point the rule names.
               if (pairinformation.MarketTime.TimePoint != candidate.Timing.Timing)
               {
                  logic = logic.Replace("[TIMINGPOINTCLASS]", "Red");
                  logic = logic.Replace("[TIMINGPOINT]", "Rule " + candidate.Timing.Timing.ToString() + " ≠ " + pairinformation.MarketTime.TimePoint.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[TIMINGPOINTCLASS]", "Green");
                  logic = logic.Replace("[TIMINGPOINT]", "Rule " + candidate.Timing.Timing.ToString() + " = " + pairinformation.MarketTime.TimePoint.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[TIMINGUSE]", "False");
               logic = logic.Replace("[TIMINGUSECLASS]", "Gray");
               logic = logic.Replace("[TIMINGPOINTCLASS]", "Gray");
               logic = logic.Replace("[TIMINGPOINT]", "-");
            }

            //TimingPoint NOT1
            if (candidate.Timing_Not1.use)
            {
               logic = logic.Replace("[TIMINGNOT1USE]", "True");
               logic = logic.Replace("[TIMINGNOT1USECLASS]", "Black");
               // Each of the ten timing exclusions bans one time point. A match on any one of them
               // fails the candidate, so together they block up to ten time points.
               if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not1.Timing)
               {
                  logic = logic.Replace("[TIMINGNOT1POINTCLASS]", "Red");
                  logic = logic.Replace("[TIMINGNOT1POINT]", "Rule " + candidate.Timing_Not1.Timing.ToString() + " = " + pairinformation.MarketTime.TimePoint.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[TIMINGNOT1POINTCLASS]", "Green");
                  logic = logic.Replace("[TIMINGNOT1POINT]", "Rule " + candidate.Timing_Not1.Timing.ToString() + " ≠ " + pairinformation.MarketTime.TimePoint.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[TIMINGNOT1USE]", "False");
               logic = logic.Replace("[TIMINGNOT1USECLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT1POINTCLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT1POINT]", "-");
            }

            //TimingPoint NOT2
            if (candidate.Timing_Not2.use)
            {
               logic = logic.Replace("[TIMINGNOT2USE]", "True");
               logic = logic.Replace("[TIMINGNOT2USECLASS]", "Black");
               // The second timing exclusion has the same equality test as the first.
               if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not2.Timing)
               {
                  logic = logic.Replace("[TIMINGNOT2POINTCLASS]", "Red");
                  logic = logic.Replace("[TIMINGNOT2POINT]", "Rule " + candidate.Timing_Not2.Timing.ToString() + " = " + pairinformation.MarketTime.TimePoint.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[TIMINGNOT2POINTCLASS]", "Green");
                  logic = logic.Replace("[TIMINGNOT2POINT]", "Rule " + candidate.Timing_Not2.Timing.ToString() + " ≠ " + pairinformation.MarketTime.TimePoint.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[TIMINGNOT2USE]", "False");
               logic = logic.Replace("[TIMINGNOT2USECLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT2POINTCLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT2POINT]", "-");
            }

            //TimingPoint NOT3
            if (candidate.Timing_Not3.use)
            {
               logic = logic.Replace("[TIMINGNOT3USE]", "True");
               logic = logic.Replace("[TIMINGNOT3USECLASS]", "Black");
               // The third timing exclusion has the same test.
               if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not3.Timing)
               {
                  logic = logic.Replace("[TIMINGNOT3POINTCLASS]", "Red");
                  logic = logic.Replace("[TIMINGNOT3POINT]", "Rule " + candidate.Timing_Not3.Timing.ToString() + " = " + pairinformation.MarketTime.TimePoint.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[TIMINGNOT3POINTCLASS]", "Green");
                  logic = logic.Replace("[TIMINGNOT3POINT]", "Rule " + candidate.Timing_Not3.Timing.ToString() + " ≠ " + pairinformation.MarketTime.TimePoint.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[TIMINGNOT3USE]", "False");
               logic = logic.Replace("[TIMINGNOT3USECLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT3POINTCLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT3POINT]", "-");
            }

            //TimingPoint NOT4
            if (candidate.Timing_Not4.use)
            {
               logic = logic.Replace("[TIMINGNOT4USE]", "True");
               logic = logic.Replace("[TIMINGNOT4USECLASS]", "Black");
               // The fourth timing exclusion has the same test.
               if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not4.Timing)
               {
                  logic = logic.Replace("[TIMINGNOT4POINTCLASS]", "Red");
                  logic = logic.Replace("[TIMINGNOT4POINT]", "Rule " + candidate.Timing_Not4.Timing.ToString() + " = " + pairinformation.MarketTime.TimePoint.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[TIMINGNOT4POINTCLASS]", "Green");
                  logic = logic.Replace("[TIMINGNOT4POINT]", "Rule " + candidate.Timing_Not4.Timing.ToString() + " ≠ " + pairinformation.MarketTime.TimePoint.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[TIMINGNOT4USE]", "False");
               logic = logic.Replace("[TIMINGNOT4USECLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT4POINTCLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT4POINT]", "-");
            }

            //TimingPoint NOT5
            if (candidate.Timing_Not5.use)
            {
               logic = logic.Replace("[TIMINGNOT5USE]", "True");
               logic = logic.Replace("[TIMINGNOT5USECLASS]", "Black");
               // The fifth timing exclusion has the same test.
               if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not5.Timing)
               {
                  logic = logic.Replace("[TIMINGNOT5POINTCLASS]", "Red");
                  logic = logic.Replace("[TIMINGNOT5POINT]", "Rule " + candidate.Timing_Not5.Timing.ToString() + " = " + pairinformation.MarketTime.TimePoint.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[TIMINGNOT5POINTCLASS]", "Green");
                  logic = logic.Replace("[TIMINGNOT5POINT]", "Rule " + candidate.Timing_Not5.Timing.ToString() + " ≠ " + pairinformation.MarketTime.TimePoint.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[TIMINGNOT5USE]", "False");
               logic = logic.Replace("[TIMINGNOT5USECLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT5POINTCLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT5POINT]", "-");
            }

            //TimingPoint NOT6
            if (candidate.Timing_Not6.use)
            {
               logic = logic.Replace("[TIMINGNOT6USE]", "True");
               logic = logic.Replace("[TIMINGNOT6USECLASS]", "Black");
               // The sixth timing exclusion has the same test.
               if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not6.Timing)
               {
                  logic = logic.Replace("[TIMINGNOT6POINTCLASS]", "Red");
                  logic = logic.Replace("[TIMINGNOT6POINT]", "Rule " + candidate.Timing_Not6.Timing.ToString() + " = " + pairinformation.MarketTime.TimePoint.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[TIMINGNOT6POINTCLASS]", "Green");
                  logic = logic.Replace("[TIMINGNOT6POINT]", "Rule " + candidate.Timing_Not6.Timing.ToString() + " ≠ " + pairinformation.MarketTime.TimePoint.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[TIMINGNOT6USE]", "False");
               logic = logic.Replace("[TIMINGNOT6USECLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT6POINTCLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT6POINT]", "-");
            }

            //TimingPoint NOT7
            if (candidate.Timing_Not7.use)
            {
               logic = logic.Replace("[TIMINGNOT7USE]", "True");
               logic = logic.Replace("[TIMINGNOT7USECLASS]", "Black");
               // The seventh timing exclusion has the same test.
               if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not7.Timing)
               {
                  logic = logic.Replace("[TIMINGNOT7POINTCLASS]", "Red");
                  logic = logic.Replace("[TIMINGNOT7POINT]", "Rule " + candidate.Timing_Not7.Timing.ToString() + " = " + pairinformation.MarketTime.TimePoint.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[TIMINGNOT7POINTCLASS]", "Green");
                  logic = logic.Replace("[TIMINGNOT7POINT]", "Rule " + candidate.Timing_Not7.Timing.ToString() + " ≠ " + pairinformation.MarketTime.TimePoint.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[TIMINGNOT7USE]", "False");
               logic = logic.Replace("[TIMINGNOT7USECLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT7POINTCLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT7POINT]", "-");
            }

            //TimingPoint NOT8
            if (candidate.Timing_Not8.use)
            {
               logic = logic.Replace("[TIMINGNOT8USE]", "True");
               logic = logic.Replace("[TIMINGNOT8USECLASS]", "Black");
               // The eighth timing exclusion has the same test.
               if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not8.Timing)
               {
                  logic = logic.Replace("[TIMINGNOT8POINTCLASS]", "Red");
                  logic = logic.Replace("[TIMINGNOT8POINT]", "Rule " + candidate.Timing_Not8.Timing.ToString() + " = " + pairinformation.MarketTime.TimePoint.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[TIMINGNOT8POINTCLASS]", "Green");
                  logic = logic.Replace("[TIMINGNOT8POINT]", "Rule " + candidate.Timing_Not8.Timing.ToString() + " ≠ " + pairinformation.MarketTime.TimePoint.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[TIMINGNOT8USE]", "False");
               logic = logic.Replace("[TIMINGNOT8USECLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT8POINTCLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT8POINT]", "-");
            }

            //TimingPoint NOT9
            if (candidate.Timing_Not9.use)
            {
               logic = logic.Replace("[TIMINGNOT9USE]", "True");
               logic = logic.Replace("[TIMINGNOT9USECLASS]", "Black");
               // The ninth timing exclusion has the same test.
               if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not9.Timing)
               {
                  logic = logic.Replace("[TIMINGNOT9POINTCLASS]", "Red");
                  logic = logic.Replace("[TIMINGNOT9POINT]", "Rule " + candidate.Timing_Not9.Timing.ToString() + " = " + pairinformation.MarketTime.TimePoint.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[TIMINGNOT9POINTCLASS]", "Green");
                  logic = logic.Replace("[TIMINGNOT9POINT]", "Rule " + candidate.Timing_Not9.Timing.ToString() + " ≠ " + pairinformation.MarketTime.TimePoint.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[TIMINGNOT9USE]", "False");
               logic = logic.Replace("[TIMINGNOT9USECLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT9POINTCLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT9POINT]", "-");
            }

            //TimingPoint NOT10
            if (candidate.Timing_Not10.use)
            {
               logic = logic.Replace("[TIMINGNOT10USE]", "True");
               logic = logic.Replace("[TIMINGNOT10USECLASS]", "Black");
               // The tenth timing exclusion has the same test. [TIMINGNOT1...] tokens end in
               // "USE]" or "POINT]", so they are not found inside the [TIMINGNOT10...] tokens.
               if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not10.Timing)
               {
                  logic = logic.Replace("[TIMINGNOT10POINTCLASS]", "Red");
                  logic = logic.Replace("[TIMINGNOT10POINT]", "Rule " + candidate.Timing_Not10.Timing.ToString() + " = " + pairinformation.MarketTime.TimePoint.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[TIMINGNOT10POINTCLASS]", "Green");
                  logic = logic.Replace("[TIMINGNOT10POINT]", "Rule " + candidate.Timing_Not10.Timing.ToString() + " ≠ " + pairinformation.MarketTime.TimePoint.ToString());
               }
            }
            else
            {
               logic = logic.Replace("[TIMINGNOT10USE]", "False");
               logic = logic.Replace("[TIMINGNOT10USECLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT10POINTCLASS]", "Gray");
               logic = logic.Replace("[TIMINGNOT10POINT]", "-");
            }

            //ANCHOR 
            if (candidate.Anchor.Use)
            {
               logic = logic.Replace("[ANCHORUSE]", "True");
               logic = logic.Replace("[ANCHORUSECLASS]", "Black");
               // The anchor rule needs the anchor chart's pattern to equal the rule's pattern. Its
               // strength is tested separately just below.
               if (candidate.Anchor.Pattern != pairinformation.AnchorChart.Pattern)
               {
                  logic = logic.Replace("[ANCHORCONDITIONCLASS]", "Red");
                  logic = logic.Replace("[ANCHORCONDITION]", "Rule " + candidate.Anchor.Pattern.ToString() + " ≠ Result " + pairinformation.AnchorChart.Pattern.ToString());
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[ANCHORCONDITIONCLASS]", "Green");
                  logic = logic.Replace("[ANCHORCONDITION]", "Rule " + candidate.Anchor.Pattern.ToString() + " = Result " + pairinformation.AnchorChart.Pattern.ToString());
               }
               // The anchor strength is a minimum for both order sides. It does not feed the
               // penalty total or the running mean.
               if (candidate.Anchor.Strength > pairinformation.AnchorChart.PercentStrength)
               {
                  logic = logic.Replace("[ANCHORSTRENGTHCLASS]", "Red");
                  logic = logic.Replace("[ANCHORSTRENGTH]", "Rule " + candidate.Anchor.Strength + " > Result " + pairinformation.AnchorChart.PercentStrength);
                  go = false;
               }
               else
               {
                  logic = logic.Replace("[ANCHORSTRENGTHCLASS]", "Green");
                  logic = logic.Replace("[ANCHORSTRENGTH]", "Rule " + candidate.Anchor.Strength + " <= Result " + pairinformation.AnchorChart.PercentStrength);
               }
            }
            else
            {
               logic = logic.Replace("[ANCHORUSE]", "False");
               logic = logic.Replace("[ANCHORUSECLASS]", "Gray");
               logic = logic.Replace("[ANCHORCONDITIONCLASS]", "Gray");
               logic = logic.Replace("[ANCHORCONDITION]", "-");
               logic = logic.Replace("[ANCHORSTRENGTHCLASS]", "Gray");
               logic = logic.Replace("[ANCHORSTRENGTH]", "-");
            }

            //ANCHOR NOT
            if (candidate.Anchor_Not.Use)
            {
               logic = logic.Replace("[ANCHORNOTUSE]", "True");
               logic = logic.Replace("[ANCHORNOTUSECLASS]", "Black");
               // The anchor exclusion only fails when two things hold: the excluded pattern is
               // present, and the chart's strength is above the rule value. If the pattern is
               // present but weaker than the rule value, the candidate still passes.
               if (candidate.Anchor_Not.Pattern == pairinformation.AnchorChart.Pattern)
               {
                  logic = logic.Replace("[ANCHORNOTCONDITIONCLASS]", "Black");
                  logic = logic.Replace("[ANCHORNOTCONDITION]", "Rule " + candidate.Anchor_Not.Pattern.ToString() + " = Result " + pairinformation.AnchorChart.Pattern.ToString());
                  // For example, rule 50 against chart strength 65 fails, while rule 50 against 40
                  // passes. When the values are equal, the test passes.
                  if (candidate.Anchor_Not.Strength < pairinformation.AnchorChart.PercentStrength)
                  {
                     logic = logic.Replace("[ANCHORNOTSTRENGTHCLASS]", "Red");
                     logic = logic.Replace("[ANCHORNOTSTRENGTH]", "Rule " + candidate.Anchor_Not.Strength + " < Result " + pairinformation.AnchorChart.PercentStrength);
                     go = false;
                  }
                  else
                  {
                     logic = logic.Replace("[ANCHORNOTSTRENGTHCLASS]", "Green");
                     logic = logic.Replace("[ANCHORNOTSTRENGTH]", "Rule " + candidate.Anchor_Not.Strength + " >= Result " + pairinformation.AnchorChart.PercentStrength);
                  }
               }
               else
               {
                  // When the excluded pattern is absent, the anchor exclusion passes without any
                  // strength comparison.
                  logic = logic.Replace("[ANCHORNOTCONDITIONCLASS]", "Green");
                  logic = logic.Replace("[ANCHORNOTCONDITION]", "Rule " + candidate.Anchor_Not.Pattern.ToString() + " ≠ Result " + pairinformation.AnchorChart.Pattern.ToString());
                  logic = logic.Replace("[ANCHORNOTSTRENGTHCLASS]", "Gray");
                  logic = logic.Replace("[ANCHORNOTSTRENGTH]", "-");
               }
            }
            else
            {
               logic = logic.Replace("[ANCHORNOTUSE]", "False");
               logic = logic.Replace("[ANCHORNOTUSECLASS]", "Gray");
               logic = logic.Replace("[ANCHORNOTCONDITIONCLASS]", "Gray");
               logic = logic.Replace("[ANCHORNOTCONDITION]", "-");
               logic = logic.Replace("[ANCHORNOTSTRENGTHCLASS]", "Gray");
               logic = logic.Replace("[ANCHORNOTSTRENGTH]", "-");
            }
            // The candle check depends on an account setting, not on the candidate. When it is on,
            // it applies the same test to every candidate.
            if (account.Settings.ObeyCandle)
            {
               logic = logic.Replace("[CANDLEUSE]", "True");
               logic = logic.Replace("[CANDLEUSECLASS]", "Black");
               if (candidate.OrderType == TradePosition.Long)
               {
                  // Bars[0] is the candle being judged. A Long order needs Close strictly above
                  // Open, so a flat candle with Close equal to Open fails. A failure adds a flat
                  // penalty of 20.
                  if (pairinformation.Bars[0].Close <= pairinformation.Bars[0].Open)
                  {
                     logic = logic.Replace("[CANDLEMATCHCLASS]", "Red");
                     logic = logic.Replace("[CANDLEMATCH]", "Long Order Does Not Agree With Bearish Candle");
                     go = false;
                     tradescoreadjust += 20;
                  }
                  else
                  {
                     logic = logic.Replace("[CANDLEMATCHCLASS]", "Green");
                     logic = logic.Replace("[CANDLEMATCH]", "Long Order Agrees With Bullish Candle");
                  }
               }
               else
               {
                  // Every order that is not Long needs Close strictly below Open. A flat candle
                  // therefore fails on this side as well.
                  if (pairinformation.Bars[0].Close >= pairinformation.Bars[0].Open)
                  {
                     logic = logic.Replace("[CANDLEMATCHCLASS]", "Red");
                     logic = logic.Replace("[CANDLEMATCH]", "Short Order Does Not Agree With Bullish Candle");
                     go = false;
                     tradescoreadjust += 20;
                  }
                  else
                  {
                     logic = logic.Replace("[CANDLEMATCHCLASS]", "Green");
                     logic = logic.Replace("[CANDLEMATCH]", "Short Order Agrees With Bearish Candle");
                  }
               }
            }
            else
            {
               logic = logic.Replace("[CANDLEUSE]", "False");
               logic = logic.Replace("[CANDLEUSECLASS]", "Gray");
               logic = logic.Replace("[CANDLEMATCHCLASS]", "Gray");
               logic = logic.Replace("[CANDLEMATCH]", "-");
            }
            // The global-strength checks run for every candidate and do not depend on its rules.
            // Characters 0 to 2 of the symbol are taken as the base currency and characters 3 to 5
            // as the quote currency. Because the base test comes first, each currency block looks
            // at only one side of the pair.
            if (pairinformation.Currency.Substring(0, 3) == "USD")
            {
               // When USD is the base currency, a Long order needs USD strength of at least zero
               // and a Short order needs it at most zero. For example, with USDJPY Long and USD
               // strength -2, the cell turns Red and 20 is added to the penalty.
               if (global.USD.Strength < 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[USDCLASS]", "Red");
                  logic = logic.Replace("[USD]", "Global USD Strength Of " + global.USD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.USD.Strength >= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[USDCLASS]", "Green");
                  logic = logic.Replace("[USD]", "Global USD Strength Of " + global.USD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.USD.Strength <= 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[USDCLASS]", "Green");
                  logic = logic.Replace("[USD]", "Global USD Strength Of " + global.USD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else
               {
                  logic = logic.Replace("[USDCLASS]", "Red");
                  logic = logic.Replace("[USD]", "Global USD Strength Of " + global.USD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
               }
            }
            else if (pairinformation.Currency.Substring(3, 3) == "USD")
            {
               // When USD is the quote currency, the expectations are reversed: a Long order needs
               // USD at or below zero, and a Short order needs it at or above zero. For example,
               // with EURUSD Long and USD strength 3, the cell turns Red and 20 is added. A
               // strength of exactly zero passes on every side.
               if (global.USD.Strength <= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[USDCLASS]", "Green");
                  logic = logic.Replace("[USD]", "Global USD Strength Of " + global.USD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.USD.Strength > 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[USDCLASS]", "Red");
                  logic = logic.Replace("[USD]", "Global USD Strength Of " + global.USD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.USD.Strength < 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[USDCLASS]", "Red");
                  logic = logic.Replace("[USD]", "Global USD Strength Of " + global.USD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else
               {
                  logic = logic.Replace("[USDCLASS]", "Green");
                  logic = logic.Replace("[USD]", "Global USD Strength Of " + global.USD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
            }
            else
            {
               // If USD is on neither side of the pair, its cell is Gray and no check is made.
               logic = logic.Replace("[USDCLASS]", "Gray");
               logic = logic.Replace("[USD]", "-");
            }


            // A symbol can hit two of the currency blocks. For EURUSD, the USD block applies its
            // quote rule and this block applies its base rule, so both strengths must agree with
            // the order.
            if (pairinformation.Currency.Substring(0, 3) == "EUR")
            {
               if (global.EUR.Strength < 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[EURCLASS]", "Red");
                  logic = logic.Replace("[EUR]", "Global EUR Strength Of " + global.EUR.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.EUR.Strength >= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[EURCLASS]", "Green");
                  logic = logic.Replace("[EUR]", "Global EUR Strength Of " + global.EUR.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.EUR.Strength <= 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[EURCLASS]", "Green");
                  logic = logic.Replace("[EUR]", "Global EUR Strength Of " + global.EUR.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else
               {
                  logic = logic.Replace("[EURCLASS]", "Red");
                  logic = logic.Replace("[EUR]", "Global EUR Strength Of " + global.EUR.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
               }
            }
            else if (pairinformation.Currency.Substring(3, 3) == "EUR")
            {
               // As the quote currency, EUR must be at or below zero for a Long order and at or
               // above zero for a Short order.
               if (global.EUR.Strength <= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[EURCLASS]", "Green");
                  logic = logic.Replace("[EUR]", "Global EUR Strength Of " + global.EUR.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.EUR.Strength > 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[EURCLASS]", "Red");
                  logic = logic.Replace("[EUR]", "Global EUR Strength Of " + global.EUR.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.EUR.Strength < 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[EURCLASS]", "Red");
                  logic = logic.Replace("[EUR]", "Global EUR Strength Of " + global.EUR.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else
               {
                  logic = logic.Replace("[EURCLASS]", "Green");
                  logic = logic.Replace("[EUR]", "Global EUR Strength Of " + global.EUR.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
            }
            else
            {
               logic = logic.Replace("[EURCLASS]", "Gray");
               logic = logic.Replace("[EUR]", "-");
            }
            // GBP as the base currency uses the same sign rule as the other base checks:
            // non-negative for Long and non-positive for Short.
            if (pairinformation.Currency.Substring(0, 3) == "GBP")
            {
               if (global.GBP.Strength < 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[GBPCLASS]", "Red");
                  logic = logic.Replace("[GBP]", "Global GBP Strength Of " + global.GBP.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.GBP.Strength >= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[GBPCLASS]", "Green");
                  logic = logic.Replace("[GBP]", "Global GBP Strength Of " + global.GBP.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.GBP.Strength <= 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[GBPCLASS]", "Green");
                  logic = logic.Replace("[GBP]", "Global GBP Strength Of " + global.GBP.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else
               {
                  logic = logic.Replace("[GBPCLASS]", "Red");
                  logic = logic.Replace("[GBP]", "Global GBP Strength Of " + global.GBP.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
               }
            }
            else if (pairinformation.Currency.Substring(3, 3) == "GBP")
            {
               // As the quote currency, GBP follows the reversed rule. For example, with EURGBP
               // Short and GBP strength -1, the cell turns Red and 20 is added.
               if (global.GBP.Strength <= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[GBPCLASS]", "Green");
                  logic = logic.Replace("[GBP]", "Global GBP Strength Of " + global.GBP.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.GBP.Strength > 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[GBPCLASS]", "Red");
                  logic = logic.Replace("[GBP]", "Global GBP Strength Of " + global.GBP.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.GBP.Strength < 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[GBPCLASS]", "Red");
                  logic = logic.Replace("[GBP]", "Global GBP Strength Of " + global.GBP.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else
               {
                  logic = logic.Replace("[GBPCLASS]", "Green");
                  logic = logic.Replace("[GBP]", "Global GBP Strength Of " + global.GBP.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
            }
            else
            {
               logic = logic.Replace("[GBPCLASS]", "Gray");
               logic = logic.Replace("[GBP]", "-");
            }

            // CHF as the base currency uses the same sign rule as the other base checks.
            if (pairinformation.Currency.Substring(0, 3) == "CHF")
            {
               if (global.CHF.Strength < 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[CHFCLASS]", "Red");
                  logic = logic.Replace("[CHF]", "Global CHF Strength Of " + global.CHF.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.CHF.Strength >= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[CHFCLASS]", "Green");
                  logic = logic.Replace("[CHF]", "Global CHF Strength Of " + global.CHF.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.CHF.Strength <= 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[CHFCLASS]", "Green");
                  logic = logic.Replace("[CHF]", "Global CHF Strength Of " + global.CHF.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");

               }
               else
               {
                  logic = logic.Replace("[CHFCLASS]", "Red");
                  logic = logic.Replace("[CHF]", "Global CHF Strength Of " + global.CHF.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
               }
            }
            else if (pairinformation.Currency.Substring(3, 3) == "CHF")
            {
               // As the quote currency, CHF must be at or below zero for a Long order.
               if (global.CHF.Strength <= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[CHFCLASS]", "Green");
                  logic = logic.Replace("[CHF]", "Global CHF Strength Of " + global.CHF.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");

               }
               else if (global.CHF.Strength > 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[CHFCLASS]", "Red");
                  logic = logic.Replace("[CHF]", "Global CHF Strength Of " + global.CHF.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.CHF.Strength < 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[CHFCLASS]", "Red");
                  logic = logic.Replace("[CHF]", "Global CHF Strength Of " + global.CHF.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else
               {
                  logic = logic.Replace("[CHFCLASS]", "Green");
                  logic = logic.Replace("[CHF]", "Global CHF Strength Of " + global.CHF.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
            }
            else
            {
               logic = logic.Replace("[CHFCLASS]", "Gray");
               logic = logic.Replace("[CHF]", "-");
            }

            // JPY as the base currency uses the same base-currency sign rule.
            if (pairinformation.Currency.Substring(0, 3) == "JPY")
            {
               if (global.JPY.Strength < 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[JPYCLASS]", "Red");
                  logic = logic.Replace("[JPY]", "Global JPY Strength Of " + global.JPY.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.JPY.Strength >= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[JPYCLASS]", "Green");
                  logic = logic.Replace("[JPY]", "Global JPY Strength Of " + global.JPY.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.JPY.Strength <= 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[JPYCLASS]", "Green");
                  logic = logic.Replace("[JPY]", "Global JPY Strength Of " + global.JPY.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else
               {
                  logic = logic.Replace("[JPYCLASS]", "Red");
                  logic = logic.Replace("[JPY]", "Global JPY Strength Of " + global.JPY.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
               }
            }
            else if (pairinformation.Currency.Substring(3, 3) == "JPY")
            {
               // As the quote currency, JPY follows the reversed rule. For example, with USDJPY
               // Short and JPY strength -1, the cell turns Red and 20 is added.
               if (global.JPY.Strength <= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[JPYCLASS]", "Green");
                  logic = logic.Replace("[JPY]", "Global JPY Strength Of " + global.JPY.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.JPY.Strength > 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[JPYCLASS]", "Red");
                  logic = logic.Replace("[JPY]", "Global JPY Strength Of " + global.JPY.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.JPY.Strength < 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[JPYCLASS]", "Red");
                  logic = logic.Replace("[JPY]", "Global JPY Strength Of " + global.JPY.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else
               {
                  logic = logic.Replace("[JPYCLASS]", "Green");
                  logic = logic.Replace("[JPY]", "Global JPY Strength Of " + global.JPY.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
            }
            else
            {
               logic = logic.Replace("[JPYCLASS]", "Gray");
               logic = logic.Replace("[JPY]", "-");
            }

            // AUD as the base currency uses the same base-currency sign rule.
            if (pairinformation.Currency.Substring(0, 3) == "AUD")
            {
               if (global.AUD.Strength < 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[AUDCLASS]", "Red");
                  logic = logic.Replace("[AUD]", "Global AUD Strength Of " + global.AUD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.AUD.Strength >= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[AUDCLASS]", "Green");
                  logic = logic.Replace("[AUD]", "Global AUD Strength Of " + global.AUD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.AUD.Strength <= 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[AUDCLASS]", "Green");
                  logic = logic.Replace("[AUD]", "Global AUD Strength Of " + global.AUD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else
               {
                  logic = logic.Replace("[AUDCLASS]", "Red");
                  logic = logic.Replace("[AUD]", "Global AUD Strength Of " + global.AUD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
               }
            }
            else if (pairinformation.Currency.Substring(3, 3) == "AUD")
            {
               // As the quote currency, AUD must be at or below zero for a Long order and at or
               // above zero for a Short order.
               if (global.AUD.Strength <= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[AUDCLASS]", "Green");
                  logic = logic.Replace("[AUD]", "Global AUD Strength Of " + global.AUD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.AUD.Strength > 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[AUDCLASS]", "Red");
                  logic = logic.Replace("[AUD]", "Global AUD Strength Of " + global.AUD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.AUD.Strength < 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[AUDCLASS]", "Red");
                  logic = logic.Replace("[AUD]", "Global AUD Strength Of " + global.AUD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else
               {
                  logic = logic.Replace("[AUDCLASS]", "Green");
                  logic = logic.Replace("[AUD]", "Global AUD Strength Of " + global.AUD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
            }
            else
            {
               logic = logic.Replace("[AUDCLASS]", "Gray");
               logic = logic.Replace("[AUD]", "-");
            }

            // CAD as the base currency uses the same base-currency sign rule.
            if (pairinformation.Currency.Substring(0, 3) == "CAD")
            {
               if (global.CAD.Strength < 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[CADCLASS]", "Red");
                  logic = logic.Replace("[CAD]", "Global CAD Strength Of " + global.CAD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.CAD.Strength >= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[CADCLASS]", "Green");
                  logic = logic.Replace("[CAD]", "Global CAD Strength Of " + global.CAD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.CAD.Strength <= 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[CADCLASS]", "Green");
                  logic = logic.Replace("[CAD]", "Global CAD Strength Of " + global.CAD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else
               {
                  logic = logic.Replace("[CADCLASS]", "Red");
                  logic = logic.Replace("[CAD]", "Global CAD Strength Of " + global.CAD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
               }
            }
            else if (pairinformation.Currency.Substring(3, 3) == "CAD")
            {
               // As the quote currency, CAD follows the reversed sign rule.
               if (global.CAD.Strength <= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[CADCLASS]", "Green");
                  logic = logic.Replace("[CAD]", "Global CAD Strength Of " + global.CAD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.CAD.Strength > 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[CADCLASS]", "Red");
                  logic = logic.Replace("[CAD]", "Global CAD Strength Of " + global.CAD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.CAD.Strength < 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[CADCLASS]", "Red");
                  logic = logic.Replace("[CAD]", "Global CAD Strength Of " + global.CAD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else
               {
                  logic = logic.Replace("[CADCLASS]", "Green");
                  logic = logic.Replace("[CAD]", "Global CAD Strength Of " + global.CAD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
            }
            else
            {
               logic = logic.Replace("[CADCLASS]", "Gray");
               logic = logic.Replace("[CAD]", "-");
            }

            // NZD as the base currency uses the same base-currency sign rule, and it is the last
            // base-currency block.
            if (pairinformation.Currency.Substring(0, 3) == "NZD")
            {
               if (global.NZD.Strength < 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[NZDCLASS]", "Red");
                  logic = logic.Replace("[NZD]", "Global NZD Strength Of " + global.NZD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.NZD.Strength >= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[NZDCLASS]", "Green");
                  logic = logic.Replace("[NZD]", "Global NZD Strength Of " + global.NZD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.NZD.Strength <= 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[NZDCLASS]", "Green");
                  logic = logic.Replace("[NZD]", "Global NZD Strength Of " + global.NZD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else
               {
                  logic = logic.Replace("[NZDCLASS]", "Red");
                  logic = logic.Replace("[NZD]", "Global NZD Strength Of " + global.NZD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
               }
            }
            else if (pairinformation.Currency.Substring(3, 3) == "NZD")
            {
               // NZD as the quote currency closes the currency checks. Codes outside these eight
               // never raise or clear the flag.
               if (global.NZD.Strength <= 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[NZDCLASS]", "Green");
                  logic = logic.Replace("[NZD]", "Global NZD Strength Of " + global.NZD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
               else if (global.NZD.Strength > 0 && candidate.OrderType == TradePosition.Long)
               {
                  logic = logic.Replace("[NZDCLASS]", "Red");
                  logic = logic.Replace("[NZD]", "Global NZD Strength Of " + global.NZD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else if (global.NZD.Strength < 0 && candidate.OrderType == TradePosition.Short)
               {
                  logic = logic.Replace("[NZDCLASS]", "Red");
                  logic = logic.Replace("[NZD]", "Global NZD Strength Of " + global.NZD.Strength + " Does Not Agree With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
                  go = false;
                  tradescoreadjust += 20;
               }
               else
               {
                  logic = logic.Replace("[NZDCLASS]", "Green");
                  logic = logic.Replace("[NZD]", "Global NZD Strength Of " + global.NZD.Strength + " Agrees With " + pairinformation.Currency + " " + candidate.OrderType + " Order");
               }
            }
            else
            {
               logic = logic.Replace("[NZDCLASS]", "Gray");
               logic = logic.Replace("[NZD]", "-");
            }

            // Decision step: a fully passing candidate competes on TradeStrengthWeight alone. A
            // failing candidate can only be stored as a near miss while no passing candidate has
            // been stored.
            if (go)
            {
               // These locals record the last passing candidate in loop order, whichever candidate
               // the decision ends up holding.
               position = candidate.OrderType;
               rule = candidate;
               // The first passing candidate is taken whatever its weight, and it replaces any
               // near miss stored earlier. If that candidate's own Action is None, the marker
               // stays None, so the next passing candidate also takes this branch.
               if (tradedecision.Action == TradeAction.None)
               {
                  tradedecision.Probability     = tradepctscore;
                  tradedecision.Strength        = candidate.TradeStrengthWeight;
                  tradedecision.Action          = candidate.Action;
                  tradedecision.Rule            = candidate;
               }
               else
               {
                  // A later passing candidate replaces the stored one only with a strictly greater
                  // weight. With weights 5, 7 and 7, the first weight-7 candidate is kept.
                  if (tradedecision.Strength < candidate.TradeStrengthWeight)
                  {
                     tradedecision.Probability  = tradepctscore;
                     tradedecision.Strength     = candidate.TradeStrengthWeight;
                     tradedecision.Action       = candidate.Action;
                     tradedecision.Rule         = candidate;
                  }                      
               }
            }
            else
            {
               // A failing candidate is considered only while no passing candidate is stored. Once
               // a candidate has passed, failures cannot change the decision.
               if (tradedecision.Action == TradeAction.None)
               {
                  if (tradedecision.Strength < candidate.TradeStrengthWeight)
                  {
                     // The near-miss score is tradepctscore minus the penalty. A score of 72 with
                     // penalty 15 gives 57, which replaces a stored 50 only if this candidate's
                     // weight is also greater than the stored one. Both conditions must hold.
                     if (tradepctscore - tradescoreadjust > tradedecision.Probability)
                     {
                        tradedecision.Probability  = tradepctscore - tradescoreadjust;
                        tradedecision.Strength     = candidate.TradeStrengthWeight;
                        // The near miss is recorded with Action None, so the decision stays a
                        // non-trade. Its Rule and its adjusted Probability remain visible to the
                        // caller.
                        tradedecision.Action      = TradeAction.None;
                        tradedecision.Rule         = candidate;
                     }
                  }
               }
            }
            // The section is appended only after all of its placeholders have been filled.
            // [SYMBOL] is the one token left for the final pass.
            logictemplate += logic;
         }
         // [SYMBOL] is replaced once across the header and every appended section. Each section
         // therefore names the same pair without a separate Replace call per candidate.
         logictemplate = logictemplate.Replace("[SYMBOL]", pairinformation.Currency);
         // When ActiveSetups is empty, the report holds only the header with the symbol filled in,
         // and the decision keeps Action None and the placeholder rule.
         tradedecision.LogicOutput = logictemplate;
         return tradedecision;
      }
   }
}
