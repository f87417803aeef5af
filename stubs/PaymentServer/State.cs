// Stands in for the host service's back end: merchants, stores, customers (from paymentserver.json), sessions and transactions, in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace PaymentServer
{
    // Newtonsoft reads enums as numbers, so these keep the numbers of the app's enums (WebServices.Types, WebServicesV2.Common).
    public enum PosType { Unknown, Verifone_SFC, Verifone_Commander_AboveSite, Verifone_Commander_SiteLevel }
    public enum BarCodeFormat { AZTEC, CODABAR, CODE_128, CODE_39, CODE_93, DATA_MATRIX, EAN_13, EAN_8, ITF, MAXICODE, PDF_417, QR_CODE, RSS_14, RSS_EXPANDED, UPC_A, UPC_E, UPC_EAN_EXTENSION }
    public enum ValidationState { Unknown, CardRegistered, InitialChargeIssued, InitialChargeVerified, VerificationAttemptFailed, VerificationRetryLimitExceeded }
    public enum CardType { None, PseudoCard, LoyaltyCard }
    public enum SaleStatus { TransactionNotFound, InProgress, FuelTransactionComplete, InsideStoreTransactionComplete }

    public class Merchant { public string MerchantID, MerchantName, ParentMerchantID; }
    public class Store
    {
        public string StoreCode, StoreName, MerchantID, Street, City, State, Zip, FuelType;
        public double Latitude, Longitude;
        public PosType PosType;
        public List<uint> Pumps = new();
        public decimal FuelPrice;
        public bool RequireAuthValidationCode;
    }
    public class Customer
    {
        public string Email, PIN, MerchantID, CardNumber;
        public long UserID;
        public CardType CardType;
        public BarCodeFormat BarCodeFormat;
        public ValidationState ValidationState;
        public decimal ValidationAmount;
        public int FailedAttempts;
    }
    public class Session { public long SessionID; public string Token, StoreCode; public Customer Customer; }
    public class Sale
    {
        public Session Session;
        public Store Store;
        public uint PumpID;
        public SaleStatus Status;
        public decimal Amount, Quantity;
        public string Date = "", ApprovalCode = "";
        public long TransactionID;
    }

    public class ServiceError : Exception
    {
        public int ID;
        public object Extra;
        public ServiceError(int iID, string sMessage, object oExtra = null) : base(sMessage) { ID = iID; Extra = oExtra; }
    }

    // The host's methods. Requests and answers carry the property names of the app's request and response classes.
    // Every answer has Error {ID, Message} with the ids of Error.ErrorIDEnum.
    public class State
    {
        public string Username, Password;
        public List<Merchant> Merchants = new();
        public List<Store> Stores = new();
        public List<Customer> Customers = new();
        public List<Session> Sessions = new();
        public List<Sale> Sales = new();
        long m_lNextSession = 7000, m_lNextTransaction = 880000;
        readonly Random m_oRandom = new();

        public object Call(string sMethod, JsonNode r)
        {
            switch (sMethod)
            {
                case "GetAuthToken": return GetAuthToken(r);
                case "FindStores": return FindStores(r);
                case "GetStoreAddress": return new { Store = Location(FindStore(S(r["StoreCode"]), S(r["MerchantID"])), 0) };
                case "ActivateStorePump": return ActivateStorePump(r);
                case "CancelCardTransaction": return CancelCardTransaction(r);
                case "GetTransactionResult": return new { TransactionResult = Result(SaleOf(r["SessionID"]?.GetValue<long>() ?? 0)) };
                case "GetTransactionReport": return GetTransactionReport(r);
                case "GetTransactionReceipt": return GetTransactionReceipt(r);
                case "GetCreditCardValidationState":
                case "GetCreditCardValidationStateByToken": return ValidationAnswer(FindCustomer(r));
                case "VerifyCreditCardValidationAmount": return VerifyCreditCardValidationAmount(r);
                case "PayByToken": return PayByToken(r);
                case "GetTransactionResultByToken": return GetTransactionResultByToken(r);
            }
            return null;
        }

        object GetAuthToken(JsonNode r)
        {
            Customer oCustomer = FindCustomer(r);
            string sStoreCode = S(r["CustomerLocation"]?["StoreCode"]);
            if (sStoreCode.Length > 0) FindStore(sStoreCode, oCustomer.MerchantID);
            Session oSession = new Session { SessionID = ++m_lNextSession, Customer = oCustomer, StoreCode = sStoreCode };
            do { oSession.Token = m_oRandom.Next(1000000, 10000000).ToString(); } while (Sessions.Any(s => s.Token == oSession.Token));
            Sessions.Add(oSession);
            object oCard = new { oCustomer.CardNumber, BarCodeFormat = (int)oCustomer.BarCodeFormat };
            var oAnswer = new
            {
                oSession.Token, oSession.SessionID, oCustomer.MerchantID,
                PseudoCardNumber = B(r["ReturnPseudoCardNumber"]) && oCustomer.CardType == CardType.PseudoCard ? oCard : null,
                LoyaltyCardNumber = B(r["ReturnLoyaltyCardNumber"]) && oCustomer.CardType == CardType.LoyaltyCard ? oCard : null,
            };
            if (oCustomer.ValidationState != ValidationState.InitialChargeVerified)
                throw new ServiceError(106, "The credit card has not been validated.", oAnswer);
            return oAnswer;
        }

        object FindStores(JsonNode r)
        {
            string sMerchantID = S(r["MerchantID"]);
            if (sMerchantID.Length > 0 && !Merchants.Any(m => m.MerchantID == sMerchantID)) throw new ServiceError(5, "Invalid merchant id.");
            double dLat = D(r["SourceLatitude"]), dLon = D(r["SourceLongitude"]), dRange = D(r["RangeMiles"]);
            return new
            {
                Stores = Stores.Where(s => OfMerchant(s, sMerchantID)).Select(s => (s, Miles(dLat, dLon, s.Latitude, s.Longitude)))
                    .Where(x => x.Item2 <= dRange).OrderBy(x => x.Item2).Select(x => Location(x.s, x.Item2)).ToList()
            };
        }

        object ActivateStorePump(JsonNode r)
        {
            Session oSession = SessionOf(S(r["Token"]), true);
            Store oStore = FindStore(S(r["Store"]?["StoreCode"]), S(r["MerchantID"]));
            uint uPump = r["Store"]?["PumpID"]?.GetValue<uint>() ?? 0;
            if (!oStore.Pumps.Contains(uPump)) throw new ServiceError(201, "Pump " + uPump + " is not a pump of store #" + oStore.StoreCode + ".");
            if (Sales.Any(x => x.Store == oStore && x.PumpID == uPump && x.Status == SaleStatus.InProgress))
                throw new ServiceError(221, "Pump " + uPump + " is in use.");
            Sales.Add(new Sale { Session = oSession, Store = oStore, PumpID = uPump, Status = SaleStatus.InProgress });
            return new { DisplayMessage = "Pump " + uPump + " at store #" + oStore.StoreCode + " is activated. You may begin fueling." };
        }

        object CancelCardTransaction(JsonNode r)
        {
            Session oSession = SessionOf(S(r["Token"]), false);
            string sStoreCode = S(r["Store"]?["StoreCode"]);
            uint uPump = r["Store"]?["PumpID"]?.GetValue<uint>() ?? 0;
            Sale oSale = Sales.LastOrDefault(x => x.Session == oSession && x.Status == SaleStatus.InProgress && x.Store.StoreCode == sStoreCode && x.PumpID == uPump)
                ?? throw new ServiceError(1101, "No pump activation to cancel.");
            Sales.Remove(oSale);
            return new { DisplayMessage = "Pump " + oSale.PumpID + " at store #" + oSale.Store.StoreCode + " is cancelled." };
        }

        public Sale Dispense(string sStoreCode, uint uPump, decimal dGallons)
        {
            Sale oSale = Sales.FirstOrDefault(x => x.Store.StoreCode == sStoreCode && x.PumpID == uPump && x.Status == SaleStatus.InProgress);
            if (oSale == null) return null;
            oSale.Status = SaleStatus.FuelTransactionComplete;
            oSale.Quantity = dGallons;
            oSale.Amount = Math.Round(dGallons * oSale.Store.FuelPrice, 2);
            Complete(oSale, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            return oSale;
        }

        object GetTransactionReport(JsonNode r)
        {
            Session oSession = Sessions.FirstOrDefault(s => s.Token == S(r["Token"]));
            Customer oCustomer = oSession?.Customer ?? Customers.FirstOrDefault(c => Same(c.Email, S(r["Email"]))) ?? throw new ServiceError(10, "Invalid token.");
            DateTime.TryParse(S(r["StartDate"]), out DateTime dStart);
            if (!DateTime.TryParse(S(r["EndDate"]), out DateTime dEnd)) dEnd = DateTime.MaxValue;
            int iMax = r["MaxRows"]?.GetValue<int>() ?? 0;
            return new
            {
                TransactionResults = Sales.Where(x => x.Session.Customer == oCustomer && x.Status > SaleStatus.InProgress
                        && When(x.Date) >= dStart && When(x.Date) <= dEnd)
                    .Reverse().Take(iMax > 0 ? iMax : int.MaxValue).Select(Result).ToList()
            };
        }

        object GetTransactionReceipt(JsonNode r)
        {
            Sale oSale = SaleOf(r["Query"]?["SessionID"]?.GetValue<long>() ?? 0);
            if (oSale == null || oSale.Status <= SaleStatus.InProgress) throw new ServiceError(1101, "Transaction not found.");
            Store s = oSale.Store;
            string sLines = s.StoreName + "\n" + s.Street + "\n" + s.City + ", " + s.State + " " + s.Zip + "\n" + oSale.Date + "\n"
                + (oSale.PumpID > 0 ? "Pump " + oSale.PumpID + "  " + s.FuelType + "\n" + oSale.Quantity + " Gallon @ $" + s.FuelPrice + "\n" : "Inside store\n")
                + "Total $" + oSale.Amount.ToString("0.00") + "\nTransaction " + oSale.TransactionID + "\nApproval " + oSale.ApprovalCode;
            return new { TransactionReceipt = new { oSale.Session.SessionID, Receipt = sLines } };
        }

        object VerifyCreditCardValidationAmount(JsonNode r)
        {
            Customer c = FindCustomer(r);
            if (c.ValidationState == ValidationState.InitialChargeIssued || c.ValidationState == ValidationState.VerificationAttemptFailed)
            {
                if (D(r["Amount"]) == (double)c.ValidationAmount) c.ValidationState = ValidationState.InitialChargeVerified;
                else c.ValidationState = ++c.FailedAttempts >= 3 ? ValidationState.VerificationRetryLimitExceeded : ValidationState.VerificationAttemptFailed;
            }
            if (c.ValidationState != ValidationState.InitialChargeVerified)
                throw new ServiceError(106, "The validation amount was not verified.", ValidationAnswer(c));
            return ValidationAnswer(c);
        }

        object PayByToken(JsonNode r)
        {
            Session oSession = SessionOf(S(r["Token"]), true);
            JsonNode t = r["Payment"]?["Transaction"];
            string sStoreCode = S(t?["StoreCode"]);
            Sale oSale = new Sale { Session = oSession, Store = FindStore(sStoreCode.Length > 0 ? sStoreCode : oSession.StoreCode, S(t?["MerchantID"])) };
            oSale.Status = SaleStatus.InsideStoreTransactionComplete;
            oSale.Amount = (decimal)D(t?["Amount"]);
            Complete(oSale, S(t?["TransactionDate"]));
            Sales.Add(oSale);
            return new { DisplayMessage = "Approved $" + oSale.Amount.ToString("0.00"), TransID = oSale.TransactionID.ToString() };
        }

        object GetTransactionResultByToken(JsonNode r)
        {
            Sale oSale = Sales.LastOrDefault(x => x.Session.Token == S(r["Token"]) && x.Date == S(r["TransactionDate"]) && (double)x.Amount == D(r["Amount"]));
            return new { TransactionResult = Result(oSale) };
        }

        // ---- shared look-ups ----
        Customer FindCustomer(JsonNode r)
        {
            string sToken = S(r["Token"]);
            Customer c = sToken.Length > 0 ? SessionOf(sToken, false).Customer
                : Customers.FirstOrDefault(x => Same(x.Email, S(r["Email"])) && x.PIN == S(r["PIN"])) ?? throw new ServiceError(101, "Invalid e-mail or PIN.");
            string sMerchantID = S(r["MerchantID"]);
            if (sMerchantID == c.MerchantID || (sToken.Length > 0 && sMerchantID.Length == 0)) return c;
            if (sMerchantID.Length > 0 && Merchants.Any(m => m.MerchantID == c.MerchantID && m.ParentMerchantID == sMerchantID))
                throw new ServiceError(110, "The merchant is a parent merchant.", new { c.MerchantID });
            throw new ServiceError(5, "Invalid merchant id.");
        }

        Session SessionOf(string sToken, bool bValidated)
        {
            Session s = Sessions.FirstOrDefault(x => x.Token == sToken) ?? throw new ServiceError(10, "Invalid token.");
            if (bValidated && s.Customer.ValidationState != ValidationState.InitialChargeVerified) throw new ServiceError(106, "The credit card has not been validated.");
            return s;
        }

        Store FindStore(string sStoreCode, string sMerchantID) =>
            Stores.FirstOrDefault(s => s.StoreCode == sStoreCode && OfMerchant(s, sMerchantID)) ?? throw new ServiceError(9, "Store #" + sStoreCode + " is not configured.");

        bool OfMerchant(Store s, string sMerchantID) =>
            sMerchantID.Length == 0 || s.MerchantID == sMerchantID || Merchants.Any(m => m.MerchantID == s.MerchantID && m.ParentMerchantID == sMerchantID);

        Sale SaleOf(long lSessionID) => Sales.LastOrDefault(x => x.Session.SessionID == lSessionID);

        void Complete(Sale oSale, string sDate)
        {
            oSale.Date = sDate;
            oSale.TransactionID = ++m_lNextTransaction;
            oSale.ApprovalCode = m_oRandom.Next(100000, 1000000).ToString();
        }

        object ValidationAnswer(Customer c) => new { c.UserID, CreditCardValidationState = (int)c.ValidationState };

        object Location(Store s, double dMiles) => new
        {
            Merchants.First(m => m.MerchantID == s.MerchantID).MerchantName, s.MerchantID, s.StoreName, s.StoreCode, PosType = (int)s.PosType,
            s.Street, s.City, s.State, s.Zip, DistanceMiles = Math.Round(dMiles, 2), s.Latitude, s.Longitude, s.RequireAuthValidationCode
        };

        public object Result(Sale x)
        {
            if (x == null) throw new ServiceError(1101, "Transaction not found.", new { TransactionResult = new { SessionID = 0, TransactionStatus = 0 } });
            JsonObject oDetail = x.Status <= SaleStatus.InProgress ? null : JsonSerializer.SerializeToNode(new
            {
                TransactionDate = x.Date, x.Store.MerchantID, StoreID = 0, x.Store.StoreCode, StoreDescription = x.Store.StoreName,
                PosType = (int)x.Store.PosType, x.Amount, CurrencyType = "USD", x.TransactionID, NpcApprovalCode = x.ApprovalCode
            }).AsObject();
            if (x.Status == SaleStatus.FuelTransactionComplete)
                foreach (var p in JsonSerializer.SerializeToNode(new { x.PumpID, x.Store.FuelType, x.Store.FuelPrice, x.Quantity, UnitsOfMeasure = "Gallon" }).AsObject().ToList())
                    oDetail[p.Key] = p.Value?.DeepClone();
            return new
            {
                x.Session.SessionID, x.Session.Token, TransactionStatus = (int)x.Status,
                FuelTransactionResult = x.Status == SaleStatus.FuelTransactionComplete ? oDetail : null,
                InsideStoreTransactionResult = x.Status == SaleStatus.InsideStoreTransactionComplete ? oDetail : null
            };
        }

        static string S(JsonNode n) => n is JsonValue v && v.TryGetValue(out string s) ? s.Trim() : "";
        static double D(JsonNode n) => n is JsonValue v && v.TryGetValue(out double d) ? d : 0;
        static bool B(JsonNode n) => n is JsonValue v && v.TryGetValue(out bool b) && b;
        static DateTime When(string s) => DateTime.TryParse(s, out DateTime d) ? d : DateTime.MinValue;
        static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        static double Miles(double dLat1, double dLon1, double dLat2, double dLon2)
        {
            double r = Math.PI / 180, a = Math.Pow(Math.Sin((dLat2 - dLat1) * r / 2), 2)
                + Math.Cos(dLat1 * r) * Math.Cos(dLat2 * r) * Math.Pow(Math.Sin((dLon2 - dLon1) * r / 2), 2);
            return 3958.8 * 2 * Math.Asin(Math.Sqrt(a));
        }
    }
}
