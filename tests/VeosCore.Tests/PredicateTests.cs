/*
 * Tests the PredicateResult operators and the Predicate composition helpers in
 * PredicateExtensions. The assertions pin down which operand's error message survives each
 * operator. They also check that And and Or skip the second predicate once the first one decides.
 * A last test checks that Combine folds a list of predicates from the left.
 */
using torneTec.Veos.Libraries.VeosCore.AbstractDataTypes;
using Xunit;

namespace torneTec.Veos.Libraries.VeosCore.Tests
{
    public class PredicateTests
    {
        /// <summary>
        /// Two failures with different messages let each assertion tell which operand decided the
        /// result.
        /// </summary>
        private static readonly PredicateResult Failed = new PredicateResult("first failed");
        private static readonly PredicateResult AlsoFailed = new PredicateResult("second failed");

        [Fact]
        public void OperatorsCombineResultsAndKeepTheDecidingMessage()
        {
            // `!Failed` is passed straight to Assert.True, so a PredicateResult is used as a bool
            // here and the inverted failure counts as true.
            Assert.True(!Failed);
            // Inverting a success gives a failure with a fixed message, not an empty one.
            Assert.Equal("The inverted predicate result of TRUE", (!PredicateResult.True).ErrorMessage);
            Assert.Equal("first failed", (Failed & PredicateResult.True).ErrorMessage);
            // With `&`, the result carries the message of whichever operand failed.
            Assert.Equal("second failed", (PredicateResult.True & AlsoFailed).ErrorMessage);
            Assert.True(Failed | PredicateResult.True);
            // When both operands of `|` fail, the right-hand message is kept.
            Assert.Equal("second failed", (Failed | AlsoFailed).ErrorMessage);
            Assert.True(Failed ^ PredicateResult.True);
            Assert.False(PredicateResult.True ^ PredicateResult.True);
            // An XOR of two failures reports its own message instead of either operand's.
            Assert.Equal("XOR condition failed.", (Failed ^ AlsoFailed).ErrorMessage);
            Assert.Equal(string.Empty, PredicateResult.True.ErrorMessage);
            // The `&&` form returns Failed as soon as the left side fails, with its message
            // unchanged.
            Assert.Equal("first failed", (Failed && PredicateResult.True).ErrorMessage);
            Assert.True(PredicateResult.True || Failed);
            // Equality ignores the message text, so two failures with different messages compare
            // equal.
            Assert.Equal(Failed, AlsoFailed);
            Assert.NotEqual(PredicateResult.True, Failed);
        }

        [Fact]
        public void AndAndOrShortCircuit()
        {
            var calls = 0;
            // Each call bumps `calls`, which shows whether a composed predicate reached its second
            // operand.
            Predicate<int> counted = value => { calls++; return PredicateResult.True; };
            Predicate<int> failing = value => new PredicateResult("failing");
            Predicate<int> passing = value => PredicateResult.True;

            Assert.Equal("failing", failing.And(counted)(0).ErrorMessage);
            Assert.True(passing.Or(counted)(0));
            // A failing left side of And and a passing left side of Or both decide alone, so
            // counted has not run yet.
            Assert.Equal(0, calls);
            Assert.True(passing.And(counted)(0));
            Assert.True(failing.Or(counted)(0));
            // Here the left side cannot decide, so counted runs once for And and once for Or,
            // giving 2.
            Assert.Equal(2, calls);
        }

        [Fact]
        public void EitherOrAndCombineFoldLeft()
        {
            Predicate<string> isEmpty = value => value.Length == 0 ? PredicateResult.True : new PredicateResult("not empty");
            Predicate<string> isShort = value => value.Length < 3 ? PredicateResult.True : new PredicateResult("not short");
            Predicate<string> isEven = value => value.Length % 2 == 0 ? PredicateResult.True : new PredicateResult("not even");

            // "ab" is short but not empty, so exactly one predicate holds and EitherOr passes.
            Assert.True(isEmpty.EitherOr(isShort)("ab"));
            // The empty string is both empty and short, so EitherOr fails.
            Assert.False(isEmpty.EitherOr(isShort)(string.Empty));

            // This folds to (isShort And isEven) And isEmpty, so the first failing predicate in
            // list order supplies the message.
            var all = PredicateExtensions.Combine(PredicateExtensions.And, isShort, isEven, isEmpty);
            Assert.True(all(string.Empty));
            // "a" is short but has odd length, so the fold stops at isEven.
            Assert.Equal("not even", all("a").ErrorMessage);
            // "ab" passes isShort and isEven and then fails isEmpty.
            Assert.Equal("not empty", all("ab").ErrorMessage);
            // With a single predicate, Combine gives that predicate's own result.
            Assert.True(PredicateExtensions.Combine(PredicateExtensions.Or, isEmpty)(string.Empty));
        }
    }
}
