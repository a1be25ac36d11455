-- Sample data for the example: two or more policies of each kind, for the period 2024-04-01 to 2025-03-31.
INSERT INTO "Product" VALUES (1, 'Gold Endowment', 'L'), (2, 'Gold Annuity', 'N');

INSERT INTO "Policy" VALUES
(1, 'MI/0001', 'Asha Rao',     '1980-06-15', 'MI', 1, 1, 10, '2024-04-10', 20, 20, 500000, 24000, 24000, 'Y', '2044-04-10', '2025-04-10', 'I'),
(2, 'MI/0002', 'Vikram Singh', '1975-01-20', 'MI', 1, 1, 10, '2024-05-01', 10, 10, 300000, 12000,  1000, 'M', '2034-05-01', '2024-11-01', 'I'),
(3, 'MI/0003', 'Meera Iyer',   '1990-09-05', 'MI', 1, 1, 20, '2023-07-01', 10, 10, 200000, 20000, 10000, 'H', '2033-07-01', '2024-07-01', 'L'),
(4, 'MI/0004', 'Rahul Nair',   '1985-03-10', 'MI', 1, 1, 20, '2022-10-01',  5,  5, 100000, 20000,  5000, 'Q', '2027-10-01', '2024-10-01', 'L'),
(5, 'GI/0005', 'Kiran Das',    '1970-12-01', 'GI', 1, 1, 20, '2022-04-01', 10, 10, 150000, 12000,  3000, 'Q', '2032-04-01', '2025-01-01', 'L'),
(6, 'MI/0006', 'Sunita Patel', '1960-02-25', 'MI', 2, 2, 10, '2024-06-01', 10,  1, 100000, 100000, 100000, 'S', '2024-06-01', '2024-06-01', 'I'),
(7, 'MI/0007', 'Arjun Mehta',  NULL,         'MI', 1, 1, 20, '2024-06-15', 12, 12, 250000, 18000,  9000, 'H', '2036-06-15', '2024-12-15', 'I'),
(8, 'MI/0008', 'Lata Joshi',   '1958-08-08', 'MI', 2, 2, 10, '2023-09-01', 10,  1, 200000, 200000, 200000, 'S', '2023-09-01', '2023-09-01', 'I');

INSERT INTO "PremiumSchedule"
SELECT p."PoliKey", d, p."InstPrem"
FROM "Policy" p, generate_series(p."CommDate", GREATEST(p."PremEndDate" - interval '1 day', p."CommDate"),
    CASE p."PaymMode" WHEN 'Y' THEN interval '12 months' WHEN 'H' THEN interval '6 months'
                      WHEN 'Q' THEN interval '3 months' WHEN 'M' THEN interval '1 month' ELSE interval '100 years' END) d;

INSERT INTO "PremiumDeposit" ("PoliKey", "DateOfPaym", "TranType", "Amount", "DueTo") VALUES
(1, '2024-04-10', 'P', 24000, '2024-04-10'),
(2, '2024-05-01', 'P', 1000, '2024-05-01'),
(2, '2024-06-01', 'P', 1000, '2024-06-01'),
(3, '2024-01-01', 'P', 10000, '2024-01-01'),
(4, '2024-07-01', 'P', 5000, '2024-07-01'),
(6, '2024-06-01', 'P', 100000, '2024-06-01'),
(8, '2024-09-01', 'T', 25000, '2024-09-01'),
(7, '2024-06-15', 'P', 9000, '2024-06-15');

INSERT INTO "CommissionRate" ("SaleChanGrouID", "WEFDate", "IsInsuProd", "InsuID", "ProdID", "TermFrom", "TermTo",
    "PPTFrom", "PPTTo", "AgeFrom", "AgeTo", "PoliYearFrom", "PoliYearTo", "PaymMode", "CommRate", "TopUpRate") VALUES
(10, '2020-04-01', false, NULL, NULL, 10, 20, 0, 0, 0, 0, 1, 1, 'YHQM', 25, 0),
(10, '2020-04-01', false, NULL, NULL, 10, 20, 0, 0, 0, 0, 2, NULL, 'YHQM', 5, 0),
(10, '2021-04-01', true, 2, 2, 0, 0, 1, 1, 0, 0, 1, NULL, '', 2, 1),
(20, '2020-04-01', false, NULL, NULL, 0, 0, 0, 0, 18, 60, 1, NULL, 'YHQM', 7.5, 0);

INSERT INTO "Annuity" VALUES
(6, '2024-07-01', 700), (6, '2024-08-01', 700), (6, '2024-09-01', 700),
(8, '2024-10-01', 1400), (8, '2025-01-01', 1400);
