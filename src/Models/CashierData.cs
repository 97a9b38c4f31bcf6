using System;
using System.Collections.Generic;

namespace RalriBex.Models
{
    /// <summary>The answer of a cashier call that only succeeds or fails: Status "Success" or a refusal, and the text to show.</summary>
    public class CashierReply
    {
        public string Status { get; set; }
        public string Message { get; set; }
    }

    /// <summary>A coin's current price in USDT (GetEthirumPrice, GetSolanaPrice).</summary>
    public class CryptoPrice
    {
        public double USDT { get; set; }
    }

    /// <summary>The current ETH network fee of a withdrawal (GetGasValuePrice).</summary>
    public class GasPriceData
    {
        public double GasPrice { get; set; }
    }

    /// <summary>The result of a player-to-player transfer; STATUS is "Successfull" when it went through.</summary>
    public class BankTransaction
    {
        public string STATUS { get; set; }
        public string REFERENCE { get; set; }
    }

    /// <summary>A row of the transaction history.</summary>
    public class TransHistory
    {
        public string TYPE { get; set; }
        public double Amount { get; set; }
        public DateTime DATE { get; set; }
        public string REFERENCE { get; set; }
    }

    /// <summary>
    /// What a withdrawal would pay out: the asked amount, the part eligible after the wager charge,
    /// the VIP figures and the TDS tax on the winnings (TotalWithdrawal − TotalDeposit).
    /// </summary>
    public class WithdrawConditionsData
    {
        public double WithdrawAmount { get; set; }
        public double ActualWithdraw { get; set; }
        public double WagerCharge { get; set; }
        public double AccumWagere { get; set; }
        public double ExpectedVIPPoint { get; set; }
        public double AccumVIP { get; set; }
        public double TDSAmount { get; set; }
        public double TotalWithdrawal { get; set; }
        public double TotalDeposit { get; set; }
    }

    /// <summary>The player's withdrawal requests not yet paid out.</summary>
    public class PlayerPendingTransactions
    {
        public List<PendingTransList> ObjPendingTransactions { get; set; }
    }

    public class PendingTransList
    {
        /// <summary>When the request was made, in UTC.</summary>
        public DateTime WithdrawDate { get; set; }
        public double Amount { get; set; }
        public string Status { get; set; }
        public int RequestId { get; set; }
        public string TransId { get; set; }
    }

    /// <summary>The body of the CancelPendingRequest call.</summary>
    public class CancelPendingRequestFilter
    {
        public int SkinId { get; set; }
        public int RequestId { get; set; }
        public string TransactionId { get; set; }
        public string NickName { get; set; }
        public string IPAddress { get; set; }
    }
}
